/*
 * Runs the story for scene 5: it lays out the figures listed for scene 5, adds a clickable sign
 * for each figure whose next event can start, and plays the chosen event's instruction list as a
 * dialogue. Each instruction's op decides what a click on the frame does: jump to another
 * instruction, open a choice list, apply stat changes, or end the event. currentEvent and progCot
 * select the running event and instruction. Stage tells updateDialogue whether to reuse the
 * dialogue frame or build a new one after a choice. At the end, a follow-up event may be assigned,
 * figures are moved between the scene lists in Global.FigIdListOfScenes, and Layout rebuilds the
 * scene from the updated lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessManager_5 : MonoBehaviour
{
    /// <summary>
    /// updateDialogue branches on this value. Scene means figures and signs are on screen, Dialogue
    /// means a frame shows one instruction, and Select means option buttons have replaced the
    /// frame.
    /// </summary>
    private enum STAGE
    {
        Scene,
        Dialogue,
        Select
    }

    private STAGE Stage;
    /// <summary>
    /// Child objects of "Arrows". They are hidden while an event runs and shown again by
    /// DialogueEnd.
    /// </summary>
    private List<GameObject> arrowList;
    /// <summary>
    /// Figures spawned by Layout. TriggerEvent destroys them and clears the list before the
    /// dialogue starts.
    /// </summary>
    private List<GameObject> FiguresInScene;

    /// <summary>
    /// Index into Global.Events, set by a sign's click handler before TriggerEvent runs.
    /// </summary>
    private int currentEvent;
    /// <summary>
    /// Index into the current event's Instructs. TriggerEvent starts it at 1. Jumps set it from the
    /// instruction's para[0], and the click handlers read it when the click happens.
    /// </summary>
    private int progCot;

    /// <summary>
    /// Holds the one figure shown on the left during the dialogue. Each Add in this class follows a
    /// fresh list or a Clear.
    /// </summary>
    private List<GameObject> NPC;
    /// <summary>
    /// The player figure, loaded from FigureFilename[0], which stays on the right for the whole
    /// event.
    /// </summary>
    private GameObject Me;
    /// <summary>
    /// The current dialogue frame. setSelection destroys it, and the Select branch of
    /// updateDialogue builds a new one.
    /// </summary>
    private GameObject Dialogue;
    /// <summary>
    /// Option buttons made by setSelection. Only the Select branch of updateDialogue destroys them.
    /// </summary>
    private List<GameObject> SelectButton;

    /// <summary>
    /// Rebuilds the scene view from Global.FigIdListOfScenes[5]. It adds a sign only when the
    /// figure still has a pending event and no figure the event concerns is listed in
    /// ProcessManager.FigOfThisPlay with arrived false.
    /// </summary>
    private void Layout()
    {
        for (int i = 0; i < Global.FigIdListOfScenes[5].Count; i = i + 1)
        {
            GameObject fig = Instantiate(Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigIdListOfScenes[5][i]]));
            fig.name = Global.FigureName[Global.FigIdListOfScenes[5][i]];
            fig.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            fig.transform.SetParent(GameObject.Find("Figures").transform);
            // Spreads n figures evenly across 1300 units centred on "Figures". For n = 3, the x
            // offsets are -325, 0 and 325.
            Vector3 offset = new Vector3(1300f * ((float)(i + 1) / (Global.FigIdListOfScenes[5].Count + 1) - 0.5f), -100f, 0f);
            fig.transform.position = GameObject.Find("Figures").transform.position + offset;

            int figId = Global.FigIdListOfScenes[5][i];
            Debug.Log("1:"+Global.Figures[figId].currentEventId.ToString() + " 2:" + Global.Figures[figId].Events.Count.ToString());
            // currentEventId equal to Events.Count means the figure has no event left, so it is
            // drawn without a sign.
            if (Global.Figures[figId].currentEventId < Global.Figures[figId].Events.Count)
            {
                bool canAction = true;
                int eventId = Global.Figures[figId].Events[Global.Figures[figId].currentEventId];
                // A single concerned figure that has not arrived blocks the whole event, so the
                // loop stops at the first one found.
                foreach (int fid in Global.Events[eventId].FiguresConcern)
                {
                    if (ProcessManager.FigOfThisPlay.Exists(c => c.FigId == fid && c.arrived == false))
                    {
                        canAction = false;
                        break;
                    }
                }
                if (canAction)
                {
                    GameObject sign = Instantiate(Resources.Load<GameObject>("Prefabs/Sign2"));
                    sign.name = "Sign:" + figId.ToString();
                    sign.transform.SetParent(GameObject.Find("Signs").transform);
                    sign.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    // Uses the same x spacing as the figure, shifted 100 right and 300 up, but
                    // measured from "Canvas" rather than "Figures".
                    Vector3 term = new Vector3(100f + 1300f * ((float)(i + 1) / (Global.FigIdListOfScenes[5].Count + 1) - 0.5f), 300f, 0f);
                    sign.transform.position = GameObject.Find("Canvas").transform.position + term;
                    sign.AddComponent<Button>();
                    // eventId and figId are declared inside the loop, so each sign's closure keeps
                    // its own pair. Incrementing currentEventId before TriggerEvent marks the
                    // event as taken, so the next Layout offers the figure's following event.
                    sign.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        currentEvent = eventId;
                        Global.Figures[figId].currentEventId++;
                        TriggerEvent();
                    });
                }
            }
            FiguresInScene.Add(fig);
        }   
    }   

    /// <summary>
    /// Clears the scene view and opens the dialogue at instruction 1 of currentEvent. It places the
    /// player on the right and FiguresConcern[1] of the event on the left.
    /// </summary>
    private void TriggerEvent()
    {
        foreach (GameObject arr in arrowList)
        {
            arr.SetActive(false);
        }
        foreach(Transform t in GameObject.Find("Signs").transform)
        {
            Destroy(t.gameObject);
        }

        for(int i = 0;i < FiguresInScene.Count; i = i + 1)
        {
            Destroy(FiguresInScene[i]);
        }
        FiguresInScene.Clear();
        

        progCot = 1;
        Stage = STAGE.Dialogue;
        GameObject dgl = Resources.Load<GameObject>("Prefabs/DialogueFrame");

        Dialogue = Instantiate(dgl);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);

        Vector3 offset = new Vector3(0f, -350f, 0f);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + offset;
        Dialogue.transform.localScale = new Vector3(1, 1, 1);

        // A para1 of "0" means the line has no speaker. Otherwise para1 is a figure name, looked
        // up in FigureName2Id to get the relationship label.
        if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
            int Figid = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[Figid];
        }
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        
        Dialogue.AddComponent<Button>();
        // The handler reads the op of the instruction at progCot when the click happens. This
        // frame handles ops 1, 2, 3 and 5, and a click on any other op does nothing.
        Dialogue.GetComponent<Button>().onClick.AddListener(() =>
        {
            if(Global.Events[currentEvent].Instructs[progCot].op == 1)
            {
                progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                updateDialogue();
            }
            else if(Global.Events[currentEvent].Instructs[progCot].op == 2)
            {
                setSelection();
            }
            else if(Global.Events[currentEvent].Instructs[progCot].op == 3)
            {
                // updateData must run before progCot moves, because it reads the deltas from the
                // current instruction's para.
                updateData();
                progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                updateDialogue();
            }
            else if (Global.Events[currentEvent].Instructs[progCot].op == 5)
            {
                DialogueEnd();
            }
        });

        GameObject me = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[0]);
        Me = Instantiate(me);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        offset = new Vector3(450f, -300f, 0f);
        Me.transform.position = GameObject.Find("Figures").transform.position + offset;

        // The left figure comes from the event's second concerned figure. The first is not placed
        // here.
        GameObject npc = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
        NPC = new List<GameObject>();
        GameObject npcFigure = Instantiate(npc);
        npcFigure.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
        npcFigure.transform.SetParent(GameObject.Find("Figures").transform);
        npcFigure.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        offset = new Vector3(-450f, -300f, 0f);
        npcFigure.transform.position = GameObject.Find("Figures").transform.position + offset;
        NPC.Add(npcFigure);
    }


    /// <summary>
    /// Shows the instruction at progCot. In the Dialogue stage it rewrites the existing frame. In
    /// the Select stage it removes the option buttons and builds a new frame, because setSelection
    /// destroyed the old one. In both cases it ends in the Dialogue stage.
    /// </summary>
    private void updateDialogue()
    {
        if (Stage == STAGE.Dialogue)
        {
            // Swaps the left figure only when the speaker is a named figure, is not the fixed name
            // on this line, and differs from the figure already shown. Lines with no speaker keep
            // the current figure.
            if (Global.Events[currentEvent].Instructs[progCot].para1 != "0" && Global.Events[currentEvent].Instructs[progCot].para1 != "何家欢" 
                && Global.Events[currentEvent].Instructs[progCot].para1 != NPC[0].name)
            {
                Destroy(NPC[0]);
                NPC.Clear();
                GameObject npc = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]); //加载对话对象的prefab
                NPC = new List<GameObject>();
                GameObject npcFigure = Instantiate(npc);
                npcFigure.name = Global.Events[currentEvent].Instructs[progCot].para1;
                npcFigure.transform.SetParent(GameObject.Find("Figures").transform);
                npcFigure.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                Vector3 offset = new Vector3(-450f, -300f, 0f);
                npcFigure.transform.position = GameObject.Find("Figures").transform.position + offset;
                NPC.Add(npcFigure);
            }

            if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int Figid = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[Figid];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if(Stage == STAGE.Select)
        {
            // The Select branch does not swap the left figure, so the first line after a choice
            // keeps the figure shown before it.
            foreach(GameObject obj in SelectButton)
            {
                Destroy(obj);
            }
            SelectButton.Clear();

            GameObject dgl = Resources.Load<GameObject>("Prefabs/DialogueFrame");
            Dialogue = Instantiate(dgl);

            Dialogue.name = "Dialogue";
            Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
            Dialogue.transform.localScale = new Vector3(1, 1, 1);
            Vector3 offset = new Vector3(0f, -350f, 0f);
            Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + offset;

            if (Global.Events[currentEvent].Instructs[progCot].para1 == "0")
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int Figid = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[Figid];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;


            // This frame's handler also treats ops 6, 7 and 8 as plain jumps to para[0], the same
            // as op 1.
            Dialogue.AddComponent<Button>();
            Dialogue.GetComponent<Button>().onClick.AddListener(() =>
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
        // Setting the stage here means later calls rewrite this frame rather than building another
        // one.
        Stage = STAGE.Dialogue;
    }

    /// <summary>
    /// Replaces the frame with one button per visible option. The selection instruction's para[0]
    /// is the option count, and para[1..count] are the instruction indices of the options. An
    /// option whose own para[1] is 1 is shown only when every tracked value lies within its
    /// inclusive [min, max] pair.
    /// </summary>
    private void setSelection()
    {
        Destroy(Dialogue);
        SelectButton = new List<GameObject>();
        // For example, para = {2, 7, 9} gives two options, described by instructions 7 and 9.
        int optionCount = Global.Events[currentEvent].Instructs[progCot].para[0];
        GameObject btn = Resources.Load<GameObject>("Prefabs/Choose");
        for(int i = 0; i < optionCount; i = i + 1)
        {
            int tmpI = Global.Events[currentEvent].Instructs[progCot].para[1 + i];
            if (Global.Events[currentEvent].Instructs[tmpI].para[1] == 1)
            {
                bool can = true;
                var para = Global.Events[currentEvent].Instructs[tmpI].para;
                int FigCount = Global.Events[currentEvent].FigNum;
                int DataCount = Global.Events[currentEvent].DataConcernNum;
                var localData = Global.Events[currentEvent].localData;
                // Pair 0 (para[2], para[3]) bounds selfGratification, and pair 1 (para[4],
                // para[5]) bounds familyEvaluation.
                if(para[2] > Global.selfGratification || Global.selfGratification > para[3])
                {
                    can = false;
                }
                if (para[4] > Global.familyEvaluation || Global.familyEvaluation > para[5])
                {
                    can = false;
                }
                // Pair j sits at para[2j+2] and para[2j+3]. For j = 2, the range for
                // FiguresConcern[1] is read from para[6] and para[7].
                for(int j = 2; j < 2 + FigCount-1; j = j + 1)
                {
                    if(para[j*2 + 2] > Global.Figures[Global.Events[currentEvent].FiguresConcern[j - 1]].appreciation || Global.Figures[Global.Events[currentEvent].FiguresConcern[j - 1]].appreciation > para[j*2 + 3])
                    {
                        can = false;
                    }
                }
                // Data pairs follow the figure pairs. With FigNum 2 and DataConcernNum 1, j is 3,
                // so para[8] and para[9] are compared against localData[3].
                for(int j = 2 + FigCount-1; j < 2 + FigCount - 1 + DataCount; j = j + 1)
                {
                    if (para[j*2 + 2] > localData[j] || localData[j] > para[j*2 + 3])
                    {
                        can = false;
                    }
                }
                // A failed option gets no button, but i still advances, so the names can skip
                // numbers (Btn0, Btn2).
                if (!can)
                {
                    continue;
                }
            }
            GameObject choice = Instantiate(btn);
            choice.name = "Btn" + i.ToString();
            choice.transform.SetParent(GameObject.Find("DialogueSections").transform);
            choice.transform.localScale = new Vector3(1, 1, 1);
            int opt = i;
            // progCot still points at the selection instruction when the click happens, so para[1
            // + opt] finds the option's instruction, and that instruction's para[0] is the next
            // line.
            choice.GetComponent<Button>().onClick.AddListener(() =>
            {
                int optionId = Global.Events[currentEvent].Instructs[progCot].para[1 + opt];
                progCot = Global.Events[currentEvent].Instructs[optionId].para[0];
                updateDialogue();
            });
            choice.transform.Find("ChooseText1").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[tmpI].text;
            SelectButton.Add(choice);
        }
        for(int i = 0; i < SelectButton.Count; i = i + 1)
        {
            // Buttons are stacked 170 apart from the top. For 3 buttons, Count/2f is 1.5, giving y
            // offsets of 255, 85 and -85.
            Vector3 offset = new Vector3(0f, (SelectButton.Count / 2f - i) * 170f, 0f);
            SelectButton[i].transform.position = GameObject.Find("DialogueSections").transform.position + offset;
        }
        // The Select stage makes the next updateDialogue rebuild the dialogue frame.
        Stage = STAGE.Select;
    }

    /// <summary>
    /// Applies the deltas of the instruction at progCot: para[1] to selfGratification, para[2] to
    /// familyEvaluation, and para[i + 2] to the appreciation of FiguresConcern[i] for i from 1. It
    /// also refreshes the two sliders and value labels.
    /// </summary>
    private void updateData()
    {
        Global.selfGratification += Global.Events[currentEvent].Instructs[progCot].para[1];
        GameObject.Find("SelfGratification/Slider").GetComponent<Slider>().value = Global.selfGratification;
        GameObject.Find("SelfGratification/SelfValue").GetComponent<Text>().text = Global.selfGratification.ToString();
        Global.familyEvaluation += Global.Events[currentEvent].Instructs[progCot].para[2];
        GameObject.Find("FamilyEvaluation/Slider").GetComponent<Slider>().value = Global.familyEvaluation;
        GameObject.Find("FamilyEvaluation/FamilyValue").GetComponent<Text>().text = Global.familyEvaluation.ToString();
        // i starts at 1, so FiguresConcern[0] never changes. For FigNum 2, only FiguresConcern[1]
        // gains para[3].
        for(int i = 1; i < Global.Events[currentEvent].FigNum; i = i + 1)
        {
            int figId = Global.Events[currentEvent].FiguresConcern[i];
            Global.Figures[figId].appreciation += Global.Events[currentEvent].Instructs[progCot].para[i + 2];
        }
    }


    /// <summary>
    /// Ends the event. If para[0] names a follow-up and the current stats meet its conditions, the
    /// follow-up is added to a figure's Events and the scene lists are updated. Then the dialogue
    /// objects are torn down and Layout redraws the scene.
    /// </summary>
    private void DialogueEnd()
    {
        // para[0] is the follow-up number plus one, so 0 gives index -1 and skips all follow-up
        // handling.
        int index = Global.Events[currentEvent].Instructs[progCot].para[0] - 1;
        if(index >= 0)
        {
            bool change = true;
            // Both global stats must be strictly above their thresholds at [0] and [1]. Each
            // concerned figure i only needs appreciation at least [1 + i].
            if (Global.selfGratification <= Global.Events[currentEvent].EventsConcernsCondition[index][0] || Global.familyEvaluation <= Global.Events[currentEvent].EventsConcernsCondition[index][1])
            {
                Debug.Log("diefirst!");
                change = false;
            }
            for(int i = 1; i < Global.Events[currentEvent].FigNum; i = i + 1)
            {
                if(Global.Figures[Global.Events[currentEvent].FiguresConcern[i]].appreciation < Global.Events[currentEvent].EventsConcernsCondition[index][1 + i])
                {
                    Debug.Log("diesecond!"+ i.ToString());
                    change = false;
                }
            }

            if (change)
            {
                // Whose event list gets the follow-up depends on whether the follow-up's second
                // concerned figure is the same as the current event's.
                int nextScenarioId = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[index]];
                int FigId1 = Global.Events[currentEvent].FiguresConcern[1];
                int FigId2 = Global.Events[nextScenarioId].FiguresConcern[1];
                if(FigId1 == FigId2)
                {
                    // The follow-up is appended before the figure's next event is read. If the
                    // figure had no events left, currentEventId now points at the follow-up, and
                    // the figure moves to that event's scene.
                    Global.Figures[FigId1].Events.Add(nextScenarioId);
                    Global.FigIdListOfScenes[5].Remove(FigId1);
                    int curId = Global.Figures[FigId1].currentEventId;
                    int curEvent =Global.Figures[FigId1].Events[curId];
                    int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                    Global.FigIdListOfScenes[sceneId].Add(FigId1);

                }
                else
                {
                    Global.Figures[FigId2].Events.Add(nextScenarioId);
                    int curId = Global.Figures[FigId1].currentEventId;
                    // FigId1 moves out of scene 5 only if it still has an event to play. Otherwise
                    // it stays listed here.
                    if (curId<Global.Figures[FigId1].Events.Count)
                    {
                        Global.FigIdListOfScenes[5].Remove(FigId1);
                        int curEvent = Global.Figures[FigId1].Events[curId];
                        int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                        Global.FigIdListOfScenes[sceneId].Add(FigId1);
                        
                    }
                    // Removes FigId2 from scene lists 1 to 6 before adding it back once, for the
                    // scene of its current event. List.Remove drops only the first match in each
                    // list.
                    for (int i = 1; i <= 6; i = i + 1)
                    {
                        if (Global.FigIdListOfScenes[i].Exists(f => f == FigId2))
                        {
                            Global.FigIdListOfScenes[i].Remove(FigId2);
                        }
                    }
                    int curId2 = Global.Figures[FigId2].currentEventId;
                    int curEvent2 = Global.Figures[FigId2].Events[curId2];
                    int sceneId2 = Global.SceneName2Id[Global.Events[curEvent2].SceneName];
                    Global.FigIdListOfScenes[sceneId2].Add(FigId2);
                    
                }
            }
            
        }
        

        // This teardown runs whether or not a follow-up was assigned.
        Destroy(Dialogue);
        Destroy(Me);
        foreach(GameObject obj in NPC)
        {
            Destroy(obj);
        }
        NPC.Clear();
        Stage = STAGE.Scene;

        foreach (GameObject arr in arrowList)
        {
            arr.SetActive(true);
        }

        // Layout reads the scene lists after the edits above, so a figure moved out of scene 5 is
        // no longer drawn.
        Layout();
    }



    // Start is called before the first frame update
    void Start()
    {
        // When ProcessManager.firstLoad is set, nothing is set up here, and arrowList and
        // FiguresInScene stay unassigned.
        if (!ProcessManager.firstLoad)
        {
            GameObject arrows = GameObject.Find("Arrows");
            arrowList = new List<GameObject>();
            foreach (Transform t in arrows.transform)
            {
                arrowList.Add(t.gameObject);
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
