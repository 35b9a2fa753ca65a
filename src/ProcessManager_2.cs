/*
 * Runs one scene of a scripted event system. It lays out the figures listed for scene 2 in Global,
 * marks those whose next event may start, and on a click plays that event as a dialogue driven by
 * its instruction list. currentEvent and progCot hold the playing event and the instruction index,
 * and every click handler reads them at click time, so the handlers follow the cursor rather than
 * the values they had when created. Among the instruction ops, 1 jumps, 2 shows choices, 3 applies
 * stat changes then jumps and 5 ends the event. Ending may queue a follow-up event and move
 * figures between scene lists in Global, then tears the dialogue down and calls Layout again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ProcessManager_2 : MonoBehaviour
{
    /// <summary>
    /// Which UI mode is up: Scene shows figures and signs, Dialogue the text frame, Select the
    /// choice buttons; updateDialogue branches on it.
    /// </summary>
    enum STAGE
    {
        Scene,
        Dialogue,
        Select
    }
    
    STAGE Stage;

    /// <summary>
    /// Children of the Arrows object, gathered once in Start, hidden while an event plays and shown
    /// again when it ends.
    /// </summary>
    List<GameObject> arrowList;

    /// <summary>
    /// Figures placed by Layout; TriggerEvent destroys them and clears the list.
    /// </summary>
    List<GameObject> FiguresInScene;

    /// <summary>
    /// Index into Global.Events of the event being played, set from a sign's click.
    /// </summary>
    int currentEvent;

    /// <summary>
    /// Index into the current event's Instructs; TriggerEvent starts it at 1, and jumps set it to
    /// para[0] of the instruction it points at.
    /// </summary>
    int progCot;

    /// <summary>
    /// Portrait of the speaking NPC, holding one entry while a dialogue is open.
    /// </summary>
    List<GameObject> NPC;

    GameObject Me;

    /// <summary>
    /// The dialogue frame; setSelection destroys it and updateDialogue builds a new one when
    /// leaving Select.
    /// </summary>
    GameObject Dialogue;

    /// <summary>
    /// Choice buttons shown during Select, destroyed once one is picked.
    /// </summary>
    List<GameObject> SelectButton;

    /// <summary>
    /// Rebuilds scene 2 with one figure per id in Global.FigIdListOfScenes[2], spread evenly across
    /// 1300 units centred on the Figures object. Called from Start and again at the end of each
    /// event, so list changes made by DialogueEnd show up here.
    /// </summary>
    void Layout() 
    {
        for(int i = 0; i < Global.FigIdListOfScenes[2].Count; i++) 
        {
            // Declared inside the loop body so each sign's click handler keeps its own event id.
            int eventId;
            var figure = Instantiate(Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigIdListOfScenes[2][i]]));
            figure.name = Global.FigureName[Global.FigIdListOfScenes[2][i]];
            figure.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            figure.transform.SetParent(GameObject.Find("Figures").transform);
            // x is 1300 * ((i + 1) / (n + 1) - 0.5); with n = 3 the figures land at -325, 0 and
            // 325.
            Vector3 originalPosition = new Vector3(1300 * ((i + 1) * 1.0f / (Global.FigIdListOfScenes[2].Count + 1) - 0.5f), -100, 0);
            figure.transform.position = GameObject.Find("Figures").transform.position + originalPosition;
            int figId = Global.FigIdListOfScenes[2][i];
            Debug.Log("1:" + Global.Figures[figId].currentEventId.ToString() + " 2:" + Global.Figures[figId].Events.Count.ToString());
            // A sign appears only while the figure still has an unplayed event.
            if (Global.Figures[figId].currentEventId < Global.Figures[figId].Events.Count)
            {
                bool flag = true;
                eventId = Global.Figures[figId].Events[Global.Figures[figId].currentEventId];
                // The event is held back if any concerned figure is in
                // ProcessManager.FigOfThisPlay with arrived false; a figure absent from that list
                // does not block it.
                foreach (int t in Global.Events[eventId].FiguresConcern)
                {
                    if (ProcessManager.FigOfThisPlay.Exists((c) =>
                    {
                       return c.FigId == t && c.arrived == false;
                    }))
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {

                    var sign = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Sign2"));
                    sign.name = "Sign:" + figId.ToString();
                    sign.transform.SetParent(GameObject.Find("Signs").transform);
                    sign.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    // Signs sit 100 to the right of their figure's x and 300 up, measured from the
                    // Canvas rather than from Figures.
                    Vector3 originalsignPosition = new Vector3(100 + 1300 * ((i + 1) * 1.0f / (Global.FigIdListOfScenes[2].Count + 1) - 0.5f), 300, 0);
                    sign.transform.position = GameObject.Find("Canvas").transform.position + originalsignPosition;
                    sign.AddComponent<Button>();
                    // Clicking advances the figure's event pointer before playing, so this event
                    // is not offered again on the next Layout.
                    sign.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        currentEvent = eventId;
                        Global.Figures[figId].currentEventId += 1;
                        TriggerEvent();

                    });
                }

            }
            FiguresInScene.Add(figure);
        }
    }

    /// <summary>
    /// Switches from the scene view to a dialogue: hides arrows, clears signs and figures, opens
    /// the frame on instruction 1 and shows the player portrait on the right and the NPC on the
    /// left.
    /// </summary>
    void TriggerEvent() 
    {   

        foreach(GameObject t in arrowList) 
        {
            t.SetActive(false);      
        }
        // Signs are not kept in a list, so they are found as children of the Signs object.
        foreach (Transform item in GameObject.Find("Signs").transform)
        {
            Destroy(item.gameObject);
        }
        for (int i = 0; i < FiguresInScene.Count; i++)
        {
            Destroy(FiguresInScene[i]);
        }
        FiguresInScene.Clear();

        progCot = 1;
        Stage = STAGE.Dialogue;
        //开启对话框
        var DialoguePrefab = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(DialoguePrefab);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
        // The frame sits 350 below the DialogueSections centre; updateDialogue uses the same
        // offset when it rebuilds it.
        Vector3 originalBlock1Position = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + originalBlock1Position;
        // A speaker of "0" means narration, so the name and relationship lines stay blank;
        // otherwise both come from the speaker's id through FigureName2Id.
        if(Global.Events[currentEvent].Instructs[progCot].para1 == "0") {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
            int speakerId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[speakerId];
        }
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        Dialogue.AddComponent<Button>();
        // One listener serves the whole dialogue because it reads progCot on each click instead of
        // capturing it.
        Dialogue.GetComponent<Button>().onClick.AddListener(delegate()
        {
            if (Global.Events[currentEvent].Instructs[progCot].op == 1)
                {
                    // Op 1 is a plain jump: para[0] holds the next instruction index.
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                } 
                else if (Global.Events[currentEvent].Instructs[progCot].op == 2)
                {
                    setSelection();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 3) 
                {
                    updateData();
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                } 
                else if (Global.Events[currentEvent].Instructs[progCot].op == 5) {
                   DialogueEnd();
                }
        });

        //开启图片界面
        var FigPrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[0]);
        // The player portrait always loads FigureFilename[0], whatever the event.
        Me = Instantiate(FigPrefab);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 originalMePosition = new Vector3(450, -300, 0);
        Me.transform.position = GameObject.Find("Figures").transform.position + originalMePosition;
        // The NPC comes from FiguresConcern[1], so every played event needs at least two concerned
        // figures.
        var NPCPrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
        NPC = new List<GameObject>();
        var Fig = Instantiate(NPCPrefab);
        Fig.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
        Fig.transform.SetParent(GameObject.Find("Figures").transform);
        Fig.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 originalFigPosition = new Vector3(-450, -300, 0);
        Fig.transform.position = GameObject.Find("Figures").transform.position + originalFigPosition;
        NPC.Add(Fig);
        
       
    }

    /// <summary>
    /// Shows the instruction at progCot. In Dialogue it rewrites the existing frame; in Select it
    /// first removes the choice buttons and builds a fresh frame with its own listener, since
    /// setSelection destroyed the old one. Either way the stage ends as Dialogue.
    /// </summary>
    void updateDialogue() 
    {
        if(Stage == STAGE.Dialogue) 
        {
            // The portrait is replaced only when a named speaker other than one fixed name and the
            // current NPC talks, so narration and repeated speakers keep it.
            if (Global.Events[currentEvent].Instructs[progCot].para1 != "0" && Global.Events[currentEvent].Instructs[progCot].para1 != "何家欢" && Global.Events[currentEvent].Instructs[progCot].para1 != NPC[0].name) 
                {
                    Destroy(NPC[0]);
                    NPC.Clear();
                    var NPCPrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]);
                    NPC = new List<GameObject>();
                    var Fig = Instantiate(NPCPrefab);
                    Fig.name = Global.Events[currentEvent].Instructs[progCot].para1;
                    Fig.transform.SetParent(GameObject.Find("Figures").transform);
                    Fig.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                    Vector3 originalFigPosition = new Vector3(-450, -300, 0);
                    Fig.transform.position = GameObject.Find("Figures").transform.position + originalFigPosition;
                    NPC.Add(Fig);
                }
            if(Global.Events[currentEvent].Instructs[progCot].para1 == "0") {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int speakerId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[speakerId];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if(Stage == STAGE.Select) 
        {
            // This path is reached from a choice button's listener, so the buttons are no longer
            // needed.
            foreach(GameObject t in SelectButton) {
                Destroy(t);
            }
            SelectButton.Clear();
            
            var DialoguePrefab = Resources.Load<GameObject>("Prefabs/DialogueFrame");
            Dialogue = Instantiate(DialoguePrefab);
            Dialogue.name = "Dialogue";
            Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
            Dialogue.transform.localScale = new Vector3(1, 1, 1);
            Vector3 originalBlock1Position = new Vector3(0, -350, 0);
            Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + originalBlock1Position;
            if(Global.Events[currentEvent].Instructs[progCot].para1 == "0") {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int speakerId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[speakerId];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
            Dialogue.AddComponent<Button>();
            // Same dispatch as TriggerEvent's listener, and ops 6, 7 and 8 also jump to para[0].
            Dialogue.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (Global.Events[currentEvent].Instructs[progCot].op == 1)
                {
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 2)
                {
                    setSelection();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 3)
                {
                    updateData();
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 5)
                {
                    DialogueEnd();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 6)
                {
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 7)
                {
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 8)
                {
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
            });
            

        }
        Stage = STAGE.Dialogue;
    }

    /// <summary>
    /// Replaces the frame with choice buttons. para[0] of the current instruction is the choice
    /// count and para[1..count] are indices of the option instructions; each option's text becomes
    /// its label and its para[0] is where the dialogue resumes.
    /// </summary>
    void setSelection() 
    {
        Destroy(Dialogue);
        SelectButton = new List<GameObject>();
        int SNum = Global.Events[currentEvent].Instructs[progCot].para[0];
        var choice = Resources.Load<GameObject>("Prefabs/Choose");
        for (int i = 0; i < SNum; i++)
        {
            var t = Global.Events[currentEvent].Instructs[progCot].para[1 + i];
            // An option whose para[1] is 1 is conditional: it is shown only if every tracked value
            // lies in its inclusive [min, max] pair from para, and one value outside skips the
            // button.
            if (Global.Events[currentEvent].Instructs[t].para[1] == 1)
            {
                bool flag = true;
                List<int> Instructspara = Global.Events[currentEvent].Instructs[t].para;
                int FigConcernNum = Global.Events[currentEvent].FigNum;
                int DataConcernNum = Global.Events[currentEvent].DataConcernNum;
                List<int> LocalData = Global.Events[currentEvent].localData;
                // para[2..3] bound selfGratification and para[4..5] bound familyEvaluation; for
                // example 0 and 50 accept 0 through 50.
                if (Instructspara[2] > Global.selfGratification || Global.selfGratification > Instructspara[3])
                {
                    flag = false;
                }
                if (Instructspara[4] > Global.familyEvaluation || Global.familyEvaluation > Instructspara[5])
                {
                    flag = false;
                }
                // ptr counts from 2 so pairs sit at para[ptr*2+2] and para[ptr*2+3]; ptr 2 reads
                // para[6] and para[7], following the two stat pairs at 2..5, for FiguresConcern[1].
                for (int ptr = 2; ptr < 2 + FigConcernNum - 1; ptr++)
                {
                    if (Instructspara[ptr * 2 + 2] > Global.Figures[Global.Events[currentEvent].FiguresConcern[ptr - 1]].appreciation || Global.Figures[Global.Events[currentEvent].FiguresConcern[ptr - 1]].appreciation > Instructspara[ptr * 2 + 3])
                    {
                        flag = false;
                    }
                }
                // Local data pairs follow the figure pairs. With FigNum 2 and DataConcernNum 1,
                // the figure loop runs only ptr 2 and this loop only ptr 3, reading para[8] and
                // para[9] against LocalData[3].
                for (int ptr = 2 + FigConcernNum - 1; ptr < 2 + FigConcernNum - 1 + DataConcernNum; ptr++)
                {
                    if (Instructspara[ptr * 2 + 2] > LocalData[ptr] || LocalData[ptr] > Instructspara[ptr * 2 + 3])
                    {
                        flag = false;
                    }
                }
                if (flag == false)
                {
                    continue;
                }
            }
            var tmp = GameObject.Instantiate(choice);
            // The name keeps the original choice index i even when earlier options were skipped.
            tmp.name = "Btn" + i.ToString();
            tmp.transform.SetParent(GameObject.Find("DialogueSections").transform);
            tmp.transform.localScale = new Vector3(1, 1, 1);
            // A copy of i, because every closure made in the loop shares the for variable, which
            // would equal SNum by click time.
            var opt = i;
            tmp.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // progCot still points at the choice instruction when clicked, so para[1 + opt]
                // finds the option, whose para[0] is the resume point.
                int target = Global.Events[currentEvent].Instructs[progCot].para[1 + opt];
                progCot = Global.Events[currentEvent].Instructs[target].para[0];

                updateDialogue();
            });
            tmp.transform.Find("ChooseText1").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[t].text;
            SelectButton.Add(tmp);
        }

        for (int i = 0; i < SelectButton.Count; i++)
        {
            // Buttons stack 170 apart from the DialogueSections centre; with 3 buttons the offsets
            // are 255, 85 and -85.
            Vector3 originalChooseButtonPosition = new Vector3(0, 1.0f * SelectButton.Count / 2 - i, 0);
            originalChooseButtonPosition *= 170;
            SelectButton[i].transform.position = GameObject.Find("DialogueSections").transform.position + originalChooseButtonPosition;
        }
        Stage = STAGE.Select;
    }

    /// <summary>
    /// Applies an op 3 instruction: para[1] goes to selfGratification and para[2] to
    /// familyEvaluation, with sliders and labels refreshed, and para[i + 2] to the appreciation of
    /// FiguresConcern[i] for i from 1 to FigNum - 1. With FigNum 3, para[3] and para[4] go to
    /// FiguresConcern[1] and [2]; index 0 is never changed.
    /// </summary>
    void updateData() 
    {
        Global.selfGratification += Global.Events[currentEvent].Instructs[progCot].para[1];
        GameObject.Find("SelfGratification/Slider").GetComponent<Slider>().value = Global.selfGratification;
        GameObject.Find("SelfGratification/SelfValue").GetComponent<Text>().text = Global.selfGratification.ToString();
        Global.familyEvaluation += Global.Events[currentEvent].Instructs[progCot].para[2];
        GameObject.Find("FamilyEvaluation/Slider").GetComponent<Slider>().value = Global.familyEvaluation;
        GameObject.Find("FamilyEvaluation/FamilyValue").GetComponent<Text>().text = Global.familyEvaluation.ToString();
        for (int i = 1; i < Global.Events[currentEvent].FigNum; i++) 
        {
            int t = Global.Events[currentEvent].FiguresConcern[i];
            Global.Figures[t].appreciation += Global.Events[currentEvent].Instructs[progCot].para[i + 2];
        }
    }

    /// <summary>
    /// Ends the event and may unlock a follow-up. It is unlocked only if selfGratification and
    /// familyEvaluation are strictly above entries [0] and [1] of its EventsConcernsCondition row
    /// and each concerned figure's appreciation is at least entry [1 + t].
    /// </summary>
    void DialogueEnd() 
    {
        // para[0] picks the follow-up in EventsConcern counting from 1, so 0 gives index -1 and
        // means none.
        int index = Global.Events[currentEvent].Instructs[progCot].para[0] - 1;
        if (index >= 0)
        {
            bool flag = true;
            if (Global.selfGratification <= Global.Events[currentEvent].EventsConcernsCondition[index][0] || Global.familyEvaluation <= Global.Events[currentEvent].EventsConcernsCondition[index][1])
            {
                flag = false;
            }
            for (int t = 1; t < Global.Events[currentEvent].FigNum; t++)
            {
                if (Global.Figures[Global.Events[currentEvent].FiguresConcern[t]].appreciation < Global.Events[currentEvent].EventsConcernsCondition[index][1 + t])
                {
                    flag = false;
                }
            }
            if (flag)
            {
                // The follow-up is named by a string and resolved through ScenarioName2Id.
                int id2 = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[index]];
                int figId1 = Global.Events[currentEvent].FiguresConcern[1];
                int figId2 = Global.Events[id2].FiguresConcern[1];
                // When the follow-up belongs to the same NPC it joins that figure's events and the
                // figure moves to the scene of its current event; removing then adding puts it
                // last, so even staying in scene 2 changes its place in Layout.
                if (figId1 == figId2) 
                {
                    Global.Figures[figId1].Events.Add(id2);
                    Global.FigIdListOfScenes[2].Remove(figId1);
                    int curId = Global.Figures[figId1].currentEventId;
                    int curEvent = Global.Figures[figId1].Events[curId];
                    int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                    Global.FigIdListOfScenes[sceneId].Add(figId1);
                } 
                else 
                {
                    // Otherwise the other figure gets the event; the current NPC moves only if it
                    // still has one to play, and the other figure leaves scene lists 1 through 6
                    // before joining the scene of its current event.
                    Global.Figures[figId2].Events.Add(id2);
                    int curId = Global.Figures[figId1].currentEventId;
                    if(curId < Global.Figures[figId1].Events.Count) {
                        Global.FigIdListOfScenes[2].Remove(figId1);
                        int curEvent = Global.Figures[figId1].Events[curId];
                        int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                        Global.FigIdListOfScenes[sceneId].Add(figId1);
                    }
                    for(int t = 1; t <= 6; t ++) {
                        if (Global.FigIdListOfScenes[t].Exists(f=>f==figId2)) {
                            Global.FigIdListOfScenes[t].Remove(figId2);
                        }
                    }
                    int curId2 = Global.Figures[figId2].currentEventId;
                    int curEvent2 = Global.Figures[figId2].Events[curId2];
                    int sceneId2 = Global.SceneName2Id[Global.Events[curEvent2].SceneName];
                    Global.FigIdListOfScenes[sceneId2].Add(figId2);
                }
            }   
        }
        // Teardown mirrors TriggerEvent: frame and portraits go, arrows return and Layout redraws
        // scene 2 from the possibly changed lists.
        Destroy(Dialogue);
        Destroy(Me);
        foreach (GameObject t in NPC)
        {
            Destroy(t);
        }
        NPC.Clear();
        Stage = STAGE.Scene;
        foreach (GameObject t in arrowList)
        {
            t.SetActive(true);
        }
        Layout();
    }

    /// <summary>
    /// Does nothing when ProcessManager.firstLoad is true, leaving every list unset; otherwise
    /// FiguresInScene must exist before Layout adds to it.
    /// </summary>
    void Start()
    {
        if (ProcessManager.firstLoad == true)
            return;
        GameObject Arrows = GameObject.Find("Arrows");
        arrowList = new List<GameObject>();
        foreach (Transform child in Arrows.transform)
        {
            arrowList.Add(child.gameObject);
        }

        FiguresInScene = new List<GameObject>();

        Layout();

        Stage = STAGE.Scene;
    }

    void Update()
    {

    }
}
