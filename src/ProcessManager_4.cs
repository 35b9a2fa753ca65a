/*
 * Runs one scene, the one at index 4 of the global scene tables, of a dialogue-driven game. It
 * lays out the figures assigned to that scene and puts a clickable sign over each figure whose
 * next event may start; clicking a sign plays that event as a script of instructions. The counter
 * progCot walks the event's Instructs list, and each click on the dialogue frame dispatches on the
 * current instruction's op to advance, open a choice menu, apply stat changes or end. Stage
 * records whether the scene, a dialogue or a choice menu is showing, and updateDialogue relies on
 * it to rebuild the frame after a choice. Ending an event may schedule a follow-up event and move
 * figures between scenes, after which Layout runs again. All game data is read from and written to
 * the static Global tables.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessManager_4 : MonoBehaviour
{
    enum STAGE
    {
        Scene,Dialogue,Select
    }
    /// <summary>
    /// Set to Select by setSelection so that the next updateDialogue rebuilds the frame
    /// setSelection destroyed; updateDialogue resets it to Dialogue, and DialogueEnd sets it back
    /// to Scene.
    /// </summary>
    STAGE Stage;
    /// <summary>
    /// Children of the "Arrows" object, gathered in Start; they are hidden while an event plays and
    /// shown again when it ends.
    /// </summary>
    private List<GameObject> arrowList;
    /// <summary>
    /// Figure objects created by Layout, destroyed together when an event starts so the dialogue
    /// has the stage to itself.
    /// </summary>
    List<GameObject> FiguresInScene;
    /// <summary>
    /// currentEvent indexes Global.Events for the playing event; progCot indexes that event's
    /// Instructs list and starts at 1 in TriggerEvent, so Instructs[0] is never shown as the first
    /// line.
    /// </summary>
    int currentEvent,progCot;
    /// <summary>
    /// Holds one figure at a time, the one shown on the left opposite Me; it is replaced when a
    /// different named figure speaks.
    /// </summary>
    List<GameObject> NPC;
    GameObject Me;
    GameObject Dialogue;
    /// <summary>
    /// Choice buttons built by setSelection; cleared before the dialogue frame is rebuilt.
    /// </summary>
    List<GameObject> SelectButton;
    /// <summary>
    /// Spreads the scene's figures evenly over 1300 units around the Figures object: with 3 figures
    /// the fractions 0.25, 0.5, 0.75 minus 0.5, times 1300, give x offsets of -325, 0 and 325.
    /// </summary>
    void Layout()
    {

        for (int i = 0; i < Global.FigIdListOfScenes[4].Count; i++)
        {
            GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigIdListOfScenes[4][i]]));
            temp.name = Global.FigureName[Global.FigIdListOfScenes[4][i]];
            temp.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            temp.transform.SetParent(GameObject.Find("Figures").transform);
            Vector3 pos = new Vector3(1300 * ((i + 1f) / (Global.FigIdListOfScenes[4].Count + 1f) - 0.5f), -100, 0);
            temp.transform.position = GameObject.Find("Figures").transform.position + pos;
            int figureId = Global.FigIdListOfScenes[4][i];
            Debug.Log("1:" + Global.Figures[figureId].currentEventId + " 2:" + Global.Figures[figureId].Events.Count);
            // A figure only gets a sign while it has an unplayed event; currentEventId equal to
            // Events.Count means every event on its list has been played.
            if(Global.Figures[figureId].currentEventId < Global.Figures[figureId].Events.Count)
            {
                bool ch = true;
                int eventId = Global.Figures[figureId].Events[Global.Figures[figureId].currentEventId];
                // The sign is withheld if any figure concerned in the event is listed in
                // ProcessManager.FigOfThisPlay with arrived false; figures absent from that list
                // do not block it.
                foreach(int fig in Global.Events[eventId].FiguresConcern)
                {
                    if (ProcessManager.FigOfThisPlay.Exists((ProcessManager.CallDoorInfo c) => { return (c.FigId == fig && c.arrived == false); })){
                        ch = false;
                        break;
                    }
                }
                if (ch)
                {
                    GameObject tempSign = Instantiate(
                        Resources.Load<GameObject>("Prefabs/Sign2"));
                    tempSign.name = "Sign:" + figureId;
                    tempSign.transform.SetParent(GameObject.Find("Signs").transform);
                    tempSign.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    // The sign sits 100 units right of its figure's x offset and 300 up, measured
                    // from the Canvas rather than from Figures.
                    Vector3 pos2 = new Vector3(100 + 1300 * ((i + 1f) / (Global.FigIdListOfScenes[4].Count + 1f) - 0.5f), 300, 0);
                    tempSign.transform.position = GameObject.Find("Canvas").transform.position + pos2;
                    tempSign.AddComponent<Button>();
                    // eventId and figureId are declared inside the loop, so each sign's closure
                    // keeps its own values. The counter is raised before TriggerEvent, so when
                    // Layout runs again after the dialogue, the same event is not offered twice.
                    tempSign.GetComponent<Button>().onClick.AddListener(
                        () => {
                            currentEvent = eventId;
                            Global.Figures[figureId].currentEventId++;
                            TriggerEvent();
                        }
                        );
                }
            }
            FiguresInScene.Add(temp);
        }
    }
    /// <summary>
    /// Clears the scene and builds the dialogue frame from instruction 1. It places Me at x +450
    /// and the event's FiguresConcern[1] figure at x -450, both scaled 1.3.
    /// </summary>
    void TriggerEvent()
    {
        foreach(GameObject aObj in arrowList)
        {
            aObj.SetActive(false);
        }

        // Destroy only removes objects at the end of the frame, so the children can be enumerated
        // while they are being destroyed.
        foreach (Transform child in GameObject.Find("Signs").transform) {
            GameObject.Destroy(child.gameObject);
        }

        for (int i = 0; i < FiguresInScene.Count; i++)
        {
            Destroy(FiguresInScene[i]);
        }
        FiguresInScene.Clear();

        progCot = 1;
        Stage = STAGE.Dialogue;
        GameObject temp = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(temp);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
        Vector3 pos = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + pos;
        Dialogue.transform.localScale = new Vector3(1, 1, 1);
        // A para1 of "0" marks a line with no speaker, so both name fields are blanked. Any other
        // para1 is a figure name, looked up through FigureName2Id to fetch that figure's
        // relationship label.
        if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
        {

            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else
        {

            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
            int figId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[figId];
        }
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text =
            Global.Events[currentEvent].Instructs[progCot].text;
        Dialogue.AddComponent<Button>();
        // The frame's click handler: op 1 jumps to para[0], op 2 opens the choice menu for the
        // current instruction, op 3 applies its stat changes and then jumps, and op 5 ends the
        // event. Any other op leaves the click with no effect.
        Dialogue.GetComponent<Button>().onClick.AddListener(
            () =>
            {
                if (Global.Events[currentEvent].Instructs[progCot].op == 1)
                {
                    progCot =Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 2)
                {
                    setSelection();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 3)
                {
                    // updateData reads Instructs[progCot], so it must run before progCot moves to
                    // the jump target.
                    updateData();
                    progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                    updateDialogue();
                }
                else if (Global.Events[currentEvent].Instructs[progCot].op == 5)
                {
                    DialogueEnd();
                }
            }
            );
        // Me is always built from FigureFilename[0].
        GameObject me = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[0]);
        Me = Instantiate(me);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        pos = new Vector3(450, -300, 0);
        Me.transform.position = GameObject.Find("Figures").transform.position + pos;
        // The opening NPC comes from FiguresConcern[1] of the event, whoever speaks first.
        GameObject npc = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
        NPC = new List<GameObject>();
        GameObject npcTemp = Instantiate(npc);
        npcTemp.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
        npcTemp.transform.SetParent(GameObject.Find("Figures").transform);
        npcTemp.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        pos = new Vector3(-450, -300, 0);
        npcTemp.transform.position = GameObject.Find("Figures").transform.position + pos;
        NPC.Add(npcTemp);
    }
    /// <summary>
    /// Redraws the frame for the instruction progCot now points at. In the Dialogue stage the
    /// existing frame is reused. In the Select stage the buttons are destroyed and a new frame is
    /// built with a fresh click handler, because setSelection destroyed the old one.
    /// </summary>
    void updateDialogue()
    {
        if (Stage == STAGE.Dialogue)
        {
            
            // The NPC is swapped only when the line has a named speaker who is neither the fixed
            // name checked here nor the figure already shown. Comparing with NPC[0].name works
            // because NPC objects are named after the figure.
            if (Global.Events[currentEvent].Instructs[progCot].para1 != "0" &&
                Global.Events[currentEvent].Instructs[progCot].para1 != "何家欢" &&
                Global.Events[currentEvent].Instructs[progCot].para1 != NPC[0].name)
            {
                
                Destroy(NPC[0]);
                NPC.Clear();
                GameObject npc = Resources.Load<GameObject>("Prefabs/Figures/" +
                        Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]);
                NPC = new List<GameObject>();
                GameObject npcTemp = Instantiate(npc);
                npcTemp.name = Global.Events[currentEvent].Instructs[progCot].para1;
                npcTemp.transform.SetParent(GameObject.Find("Figures").transform);
                npcTemp.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                Vector3 pos = new Vector3(-450, -300, 0);
                npcTemp.transform.position = GameObject.Find("Figures").transform.position + pos;
                NPC.Add(npcTemp);
            }
            
            if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
            {

                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else
            {

                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int figId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[figId];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text =
                Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if (Stage == STAGE.Select)
        {
            // Before a new frame is built, every choice button is removed, including those for
            // options that were not chosen.
            foreach(GameObject obj in SelectButton)
            {
                Destroy(obj);
            }

            SelectButton.Clear();
            GameObject temp = Resources.Load<GameObject>("Prefabs/DialogueFrame");
            Dialogue = Instantiate(temp);
            Dialogue.name = "Dialogue";
            Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
            Dialogue.transform.localScale = new Vector3(1, 1, 1);
            Vector3 pos = new Vector3(0, -350, 0);
            Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + pos;
            if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
            {

                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else
            {

                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int figId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[figId];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text =
                Global.Events[currentEvent].Instructs[progCot].text;
            Dialogue.AddComponent<Button>();
            // Unlike the handler built in TriggerEvent, this one also treats ops 6, 7 and 8 as
            // plain jumps to para[0].
            Dialogue.GetComponent<Button>().onClick.AddListener(
                () =>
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
                }
                );
        }
        // Set after either branch, so later clicks update the frame in place until another choice
        // menu appears.
        Stage = STAGE.Dialogue;
    }
    /// <summary>
    /// The current instruction's para[0] is the option count and para[1..] are the instruction
    /// indices of the options. In each option instruction, para[0] is the next instruction and
    /// para[1] == 1 marks an option that is shown only when the range conditions after it hold.
    /// </summary>
    void setSelection()
    {
        Destroy(Dialogue);
        SelectButton = new List<GameObject>();
        int selLen = Global.Events[currentEvent].Instructs[progCot].para[0];
        GameObject temp = Resources.Load<GameObject>("Prefabs/Choose");
        for(int i = 0; i < selLen; i++)
        {
            int t = Global.Events[currentEvent].Instructs[progCot].para[1 + i];
            // Options whose para[1] is not 1 are shown without any checks.
            if (Global.Events[currentEvent].Instructs[t].para[1] == 1)
            {
                bool ch = true;
                List<int> para = Global.Events[currentEvent].Instructs[t].para;
                int figNum = Global.Events[currentEvent].FigNum;
                int dataNum = Global.Events[currentEvent].DataConcernNum;
                List<int> localdata = Global.Events[currentEvent].localData;
                // Bounds are inclusive: with para[2] = 10 and para[3] = 50, values 10
                // through 50 pass.
                if (para[2] > Global.selfGratification ||
                    Global.selfGratification > para[3])
                {
                    ch = false;
                }
                if (para[4] > Global.familyEvaluation ||
                    Global.familyEvaluation > para[5])
                {
                    ch = false;
                }
                // Condition pairs start at para[6]: index j*2+2 for j = 2 is 6, so figure
                // FiguresConcern[1] reads the range at 6 and 7, FiguresConcern[2] at 8 and 9, and
                // so on for figNum - 1 figures.
                for (int j = 2; j < 2 + figNum - 1; j++)
                {
                    if (para[j * 2 + 2] > Global.Figures[Global.Events[currentEvent].FiguresConcern[j - 1]].appreciation ||
                        Global.Figures[Global.Events[currentEvent].FiguresConcern[j - 1]].appreciation > para[j * 2 + 3])
                    {
                        ch = false;
                    }
                }
                // Local-data ranges follow the figure ranges. With figNum 3 and dataNum 2, the
                // figure loop runs j = 2, 3 over pairs 6 to 9, and this loop runs j = 4, 5,
                // reading pairs 10 to 13 against localdata[4] and localdata[5].
                for (int j = 2 + figNum - 1; j < 2 + figNum - 1 + dataNum; j++)
                {
                    if (para[j * 2 + 2] > localdata[j] ||
                        localdata[j] > para[j * 2 + 3])
                    {
                        ch = false;
                    }
                }
                // A failed check skips the button, but i still advances. If option 1 is hidden,
                // the buttons are named Btn0 and Btn2, and each click still resolves its own
                // option.
                if (!ch)
                {
                    continue;
                }
            }
            GameObject btnTemp = Instantiate(temp);
            btnTemp.name = "Btn" + i;
            btnTemp.transform.SetParent(GameObject.Find("DialogueSections").transform);
            btnTemp.transform.localScale = new Vector3(1, 1, 1);
            // In a C# for loop, i is one variable shared by all closures, so it is copied to give
            // each button its own index.
            int opt = i;
            btnTemp.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    // progCot still points at the selection instruction when a button is clicked,
                    // so para[1 + opt] finds that button's choice, whose para[0] is the next
                    // instruction.
                    int optionId = Global.Events[currentEvent].Instructs[progCot].para[1 + opt];
                    progCot = Global.Events[currentEvent].Instructs[optionId].para[0];
                    updateDialogue();
                }
                );
            btnTemp.transform.Find("ChooseText1").GetComponent<Text>().text =
                Global.Events[currentEvent].Instructs[t].text;
            SelectButton.Add(btnTemp);
        }

        for (int i = 0; i < SelectButton.Count; i++)
        {
            // Stacks the buttons 170 units apart, counting down from the top: with 3 buttons, (1.5
            // - i) * 170 gives y offsets of 255, 85 and -85.
            Vector3 pos = new Vector3(0, (1f * SelectButton.Count / 2f - i) * 170f, 0);
            SelectButton[i].transform.position =  GameObject.Find("DialogueSections").transform.position + pos;
        }
        Stage = STAGE.Select;
    }
    /// <summary>
    /// Adds the instruction's deltas: para[1] to selfGratification, para[2] to familyEvaluation,
    /// and para[i + 2] to the appreciation of FiguresConcern[i]. With FigNum 3, para[3] and para[4]
    /// go to FiguresConcern[1] and [2]. para[0] is left alone as the jump target, and no limits are
    /// applied here.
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
            int figId = Global.Events[currentEvent].FiguresConcern[i];
            Global.Figures[figId].appreciation += Global.Events[currentEvent].Instructs[progCot].para[i + 2];
       
        }
    }
    void DialogueEnd()
    {
        // para[0] of the ending instruction is a 1-based index into EventsConcern and
        // EventsConcernsCondition; a value of 0 or less means no follow-up is checked.
        int index = Global.Events[currentEvent].Instructs[progCot].para[0] - 1;
        if (index >= 0)
        {
            bool ch = true;
            // The two global stats must strictly exceed their thresholds, while each figure's
            // appreciation only has to reach its own. With thresholds [20, 30, 5],
            // selfGratification 20 fails and 21 passes, and appreciation 5 passes.
            if (Global.selfGratification <= Global.Events[currentEvent].EventsConcernsCondition[index][0] ||
                Global.familyEvaluation <= Global.Events[currentEvent].EventsConcernsCondition[index][1])
            {
                ch = false;
            }
            for (int i = 1; i < Global.Events[currentEvent].FigNum; i++)
            {
                if (Global.Figures[Global.Events[currentEvent].FiguresConcern[i]].appreciation <
                    Global.Events[currentEvent].EventsConcernsCondition[index][1 + i])
                {
                    ch = false;
                }
            }
            if (ch)
            {
                //参与下一事件
                int secEventId = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[index]];
                int figId = Global.Events[currentEvent].FiguresConcern[1];
                int figId2 = Global.Events[secEventId].FiguresConcern[1];
                // If the follow-up event has the same lead figure, the event is appended to that
                // figure's list. Because currentEventId was raised when the sign was clicked, ind
                // points at its next unplayed event: this new one if nothing else was pending. The
                // figure then moves from this scene to that event's scene.
                if (figId == figId2)
                {
                    Global.Figures[figId].Events.Add(secEventId);
                    Global.FigIdListOfScenes[4].Remove(figId);
                    int ind = Global.Figures[figId].currentEventId;
                    int ev = Global.Figures[figId].Events[ind];
                    int sceneId = Global.SceneName2Id[Global.Events[ev].SceneName];
                    Global.FigIdListOfScenes[sceneId].Add(figId);
                }
                else
                {
                    // If the lead differs, the follow-up goes to the other figure. The current
                    // figure leaves this scene only when it still has an unplayed event. The other
                    // figure is taken out of scenes 1 to 6 and placed in the scene of its current
                    // event.
                    Global.Figures[figId2].Events.Add(secEventId);
                    int ind = Global.Figures[figId].currentEventId;
                    if(ind < Global.Figures[figId].Events.Count)
                    {
                        Global.FigIdListOfScenes[4].Remove(figId);
                        int ev = Global.Figures[figId].Events[ind];
                        int sceneId = Global.SceneName2Id[Global.Events[ev].SceneName];
                        Global.FigIdListOfScenes[sceneId].Add(figId);
                    }
                    for(int i = 1; i <= 6; i++)
                    {
                        if (Global.FigIdListOfScenes[i].Exists((int f) =>
                        {
                            return f == figId2;
                        }))
                        {
                            Global.FigIdListOfScenes[i].Remove(figId2);
                        }
                    }
                    int ind2  = Global.Figures[figId2].currentEventId;
                    int ev2 = Global.Figures[figId2].Events[ind2];
                    int sceneId2 = Global.SceneName2Id[Global.Events[ev2].SceneName];
                    Global.FigIdListOfScenes[sceneId2].Add(figId2);
                }
            }
        }
        // Tears down the dialogue objects and restores the arrows. Layout then rebuilds the scene
        // from the updated FigIdListOfScenes[4], so figures moved away above no longer appear
        // here.
        Destroy(Dialogue);
        Destroy(Me);
        foreach (GameObject obj in NPC)
        {
            Destroy(obj);
        }
        NPC.Clear();
        Stage = STAGE.Scene;
        foreach(GameObject aObj in arrowList)
        {
            aObj.SetActive(true);
        }
        Layout();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Setup runs only when ProcessManager.firstLoad is not true; otherwise arrowList and
        // FiguresInScene stay unassigned and no figures are laid out.
        if (ProcessManager.firstLoad != true)
        {
            GameObject arrows = GameObject.Find("Arrows");
            arrowList = new List<GameObject>();
            foreach (Transform child in arrows.transform)
            {
                arrowList.Add(child.gameObject);
            }
            FiguresInScene = new List<GameObject>();
            Layout();
            Stage = STAGE.Scene;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
