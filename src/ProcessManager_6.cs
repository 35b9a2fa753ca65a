/*
 * Runs scene 6 as a three-stage state machine. In the Scene stage, the figures listed for scene 6
 * are shown with clickable signs. In the Dialogue stage, one event's instruction list is stepped
 * through, and the Select stage shows choice buttons. Start calls Layout; a sign click calls
 * TriggerEvent, and clicks on the dialogue frame dispatch on each instruction's op to
 * updateDialogue, setSelection, updateData or DialogueEnd, which calls Layout again. All handlers
 * share progCot and currentEvent and read them when clicked, not when the listener is added.
 * Gauges, figure appreciation and the figure lists of each scene live in the static Global class
 * and are changed here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessManager_6 : MonoBehaviour
{
    /// <summary>
    /// updateDialogue reads Stage to choose between reusing the dialogue frame and rebuilding it
    /// after a choice.
    /// </summary>
    enum STAGE {Scene, Dialogue, Select};
    STAGE Stage;
    /// <summary>
    /// Children of the "Arrows" object, collected once in Start; they are hidden while an event
    /// runs and shown again by DialogueEnd.
    /// </summary>
    List<GameObject> arrowList;
    /// <summary>
    /// Figures spawned by Layout; TriggerEvent destroys and clears them all.
    /// </summary>
    List<GameObject> FiguresInScene;
    /// <summary>
    /// Index into Global.Events of the event being played, set by the sign click just before
    /// TriggerEvent.
    /// </summary>
    int currentEvent;
    /// <summary>
    /// Index into the current event's Instructs of the line shown now; TriggerEvent starts it at 1,
    /// so entry 0 is never shown first.
    /// </summary>
    int progCot;
    /// <summary>
    /// During dialogue this holds one figure, the one on the left facing Me; only element 0 is
    /// read.
    /// </summary>
    List<GameObject> NPC;
    GameObject Me;
    GameObject Dialogue;
    /// <summary>
    /// Choice buttons built by setSelection and destroyed by the Select branch of updateDialogue.
    /// </summary>
    List<GameObject> SelectButton;
    /// <summary>
    /// For each figure id in Global.FigIdListOfScenes[6], spawns its prefab in an evenly spaced
    /// slot at x = 1300*((i+1)/(n+1) - 0.5); with n = 3 the x offsets are -325, 0 and 325 (the 1f
    /// keeps the division in floats).
    /// </summary>
    void Layout()
    {
        for(int i = 0 ;i < Global.FigIdListOfScenes[6].Count; i++)
        {
            GameObject fig = (GameObject)Instantiate(Resources.Load("Prefabs/Figures/" + Global.FigureFilename[Global.FigIdListOfScenes[6][i]]));
            fig.name = Global.FigureName[Global.FigIdListOfScenes[6][i]];
            fig.transform.localScale = new Vector3(.75f,.75f,.75f);
            fig.transform.SetParent (GameObject.Find ("Figures").transform);
            Vector3 tmpOffset = new Vector3(1300f*((i+1)/(Global.FigIdListOfScenes[6].Count+1f)-.5f), -100f, 0);
            fig.transform.position = GameObject.Find("Figures").transform.position + tmpOffset;
            int currentFig = Global.FigIdListOfScenes[6][i];
            Debug.Log("1:" + Global.Figures[currentFig].currentEventId + " 2:" + Global.Figures[currentFig].Events.Count);
            // A sign is offered only while the figure still has an unplayed event, that is, while
            // currentEventId is below Events.Count.
            if(Global.Figures[currentFig].currentEventId < Global.Figures[currentFig].Events.Count)
            {
                bool flag = true;
                int scenarioId = Global.Figures[currentFig].Events[Global.Figures[currentFig].currentEventId];
                // flag stays true unless a figure concerned with the event appears in
                // ProcessManager.FigOfThisPlay with arrived false; a concerned figure missing from
                // that list does not block the sign.
                foreach (int i2 in Global.Events[scenarioId].FiguresConcern)
                {
                    if(ProcessManager.FigOfThisPlay.Exists(s=>s.FigId==i2 && s.arrived == false))
                    {
                        flag = false;
                        break;
                    }
                }
                if(flag)
                {
                    GameObject sign = (GameObject)Instantiate(Resources.Load("Prefabs/Sign2"));
                    sign.name = "Sign:" + currentFig;
                    sign.transform.SetParent (GameObject.Find ("Signs").transform);
                    sign.transform.localScale = new Vector3(.75f,.75f,.75f);
                    // The sign is placed 100 units right of the figure's slot and 300 up, measured
                    // from the Canvas rather than from Figures.
                    Vector3 tmpOffset2 = new Vector3(100f + 1300f*((i+1)/(Global.FigIdListOfScenes[6].Count+1f)-.5f), 300f, 0);
                    sign.transform.position = GameObject.Find("Canvas").transform.position + tmpOffset2;
                    sign.AddComponent<Button>();
                    // scenarioId and currentFig are per-iteration locals, so each sign starts its
                    // own event. currentEventId is advanced before TriggerEvent, so the next
                    // Layout offers the figure's following event.
                    sign.GetComponent<Button> ().onClick.AddListener (() => {
                        currentEvent = scenarioId;
                        Global.Figures[currentFig].currentEventId++;
                        TriggerEvent();
                    });
                }
                
            }
            // Every figure is added, whether or not a sign was created for it.
            FiguresInScene.Add(fig);
        }
    }

    /// <summary>
    /// Clears the scene view and enters the Dialogue stage at instruction 1. It builds a clickable
    /// dialogue frame, puts Me (figure 0) on the right and the event's FiguresConcern[1] on the
    /// left.
    /// </summary>
    void TriggerEvent ()
    {
        foreach (GameObject g in arrowList)
        {
            g.SetActive(false);
        }
        foreach (Transform child in GameObject.Find("Signs").transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        for(int i = 0; i < FiguresInScene.Count; i++)
        {
            GameObject.Destroy(FiguresInScene[i]);
        }
        FiguresInScene.Clear();
        progCot = 1;
        Stage = STAGE.Dialogue;
         GameObject initDialogue = (GameObject)Resources.Load("Prefabs/DialogueFrame");
         Dialogue = Instantiate(initDialogue);
         Dialogue.name = "Dialogue";
         Dialogue.transform.SetParent (GameObject.Find ("DialogueSections").transform);
         Vector3 tmpOffset = new Vector3(0f, -350, 0);
         Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + tmpOffset;
         Dialogue.transform.localScale = new Vector3(1f, 1f, 1f);
         // A speaker of "0" blanks the name and relationship labels. Any other speaker string is
         // shown as the name and mapped through FigureName2Id to an id for its relationCall text.
         if(Global.Events[currentEvent].Instructs[progCot].para1 == "0")
         {
             Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
             Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
         }
         else
         {
             Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
             int tmpId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
             Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmpId];
         }        
         Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
         Dialogue.AddComponent<Button>();
         // The click dispatches on the current instruction's op. Op 1 jumps to instruction
         // para[0], and op 2 opens the choices. Op 3 applies the instruction's deltas and then
         // jumps to para[0], op 5 ends the event, and any other op also jumps to para[0].
         Dialogue.GetComponent<Button>().onClick.AddListener(()=>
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
                 // instruction being left.
                 updateData();
                 progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                 updateDialogue();
             }
             else if(Global.Events[currentEvent].Instructs[progCot].op == 5)
             {
                 DialogueEnd();
             }
             else
             {
                 progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                 updateDialogue();
             }
         });
         GameObject mePrefab = (GameObject)Resources.Load("Prefabs/Figures/" + Global.FigureFilename[0]);
         Me = Instantiate(mePrefab);
         Me.name = "Me";
         Me.transform.SetParent (GameObject.Find ("Figures").transform);
         Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
         Vector3 tmpOffset2 = new Vector3(450f, -300, 0);
         Me.transform.position = GameObject.Find("Figures").transform.position + tmpOffset2;
         // The left figure is the event's FiguresConcern[1]; index 0 is not used in this file.
         GameObject tmpPrefab = (GameObject)Resources.Load("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
         NPC = new List<GameObject>();
         GameObject tmpFig = Instantiate(tmpPrefab);
         tmpFig.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
         tmpFig.transform.SetParent (GameObject.Find ("Figures").transform);
         tmpFig.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
         Vector3 tmpOffset3 = new Vector3(-450f, -300, 0);
         tmpFig.transform.position = GameObject.Find("Figures").transform.position + tmpOffset3;
         NPC.Add(tmpFig);
    }

    /// <summary>
    /// Shows instruction progCot. In the Dialogue stage it reuses the existing frame and swaps the
    /// left figure when the speaker changes. In the Select stage, setSelection has already
    /// destroyed the frame, so this removes the choice buttons and builds a new frame with its own
    /// listener. Stage is then set to Dialogue.
    /// </summary>
    void updateDialogue()
    { 
        if(Stage == STAGE.Dialogue)
        {
            // No swap happens for narration ("0"), for one fixed speaker name, or when the speaker
            // already matches NPC[0].name. The name check works because spawned figures are named
            // with the speaker string.
            if(Global.Events[currentEvent].Instructs[progCot].para1 != "0" && Global.Events[currentEvent].Instructs[progCot].para1 != "何家欢" && Global.Events[currentEvent].Instructs[progCot].para1 != NPC[0].name)
            {
                GameObject.Destroy(NPC[0]);
                NPC.Clear();
                GameObject tmpPrefab = (GameObject)Resources.Load("Prefabs/Figures/" + Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]);
                     // The new figure goes in the same left slot, -450 x and -300 y from Figures,
                     // that TriggerEvent uses.
                     NPC = new List<GameObject>();
                     GameObject tmpFig = Instantiate(tmpPrefab);
                     tmpFig.name = Global.Events[currentEvent].Instructs[progCot].para1;
                     tmpFig.transform.SetParent (GameObject.Find ("Figures").transform);
                     tmpFig.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                     Vector3 tmpOffset3 = new Vector3(-450f, -300, 0);
                     tmpFig.transform.position = GameObject.Find("Figures").transform.position + tmpOffset3;
                     NPC.Add(tmpFig);
            }
            if(Global.Events[currentEvent].Instructs[progCot].para1 == "0")
             {
                 Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                 Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
             }
             else
             {
                 Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                 int tmpId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                 Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmpId];
             }        
             Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if(Stage == STAGE.Select)
        {
             foreach(GameObject Button in SelectButton)
             {
                 GameObject.Destroy(Button);
            }
            SelectButton.Clear();
            GameObject initDialogue = (GameObject)Resources.Load("Prefabs/DialogueFrame");
             Dialogue = Instantiate(initDialogue);
             Dialogue.name = "Dialogue";
             Dialogue.transform.SetParent (GameObject.Find ("DialogueSections").transform);
             Dialogue.transform.localScale = new Vector3(1f, 1f, 1f);
             Vector3 tmpOffset = new Vector3(0f, -350, 0);
             Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + tmpOffset;

             if(Global.Events[currentEvent].Instructs[progCot].para1 == "0")
             {
                 Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                 Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
             }
             else
             {
                 Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                 int tmpId = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                 Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmpId];
             }        
             Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
             Dialogue.AddComponent<Button>();
             // Only ops 1, 2, 3 and 5 react on this rebuilt frame; any other op does nothing when
             // clicked.
             Dialogue.GetComponent<Button>().onClick.AddListener(()=>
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
                     updateData();
                     progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                     updateDialogue();
                 }
                 else if(Global.Events[currentEvent].Instructs[progCot].op == 5)
                 {
                     DialogueEnd();
                 }
             });
        }
        // Set last, so the branch above still sees Select right after a choice, while later calls
        // take the frame-reusing path.
        Stage = STAGE.Dialogue;
    }

    /// <summary>
    /// Destroys the frame and shows one button per available choice. para[0] is the choice count
    /// and para[1..cnt] are the indices of the choice instructions. A choice whose own para[1] is 1
    /// is conditional and is skipped unless every checked value lies within an inclusive min/max
    /// pair in its para list.
    /// </summary>
    void setSelection()
    {
        GameObject.Destroy(Dialogue);
         SelectButton = new List<GameObject>();
         int cnt = Global.Events[currentEvent].Instructs[progCot].para[0];
         GameObject initButton = (GameObject)Resources.Load("Prefabs/Choose");
         for(int i = 0; i < cnt; i++)
         {
             int instrId = Global.Events[currentEvent].Instructs[progCot].para[1+i];
             if(Global.Events[currentEvent].Instructs[instrId].para[1] == 1)
             {
                 bool flag = true;
                 List<int> para = Global.Events[currentEvent].Instructs[instrId].para;
                 int FigNum = Global.Events[currentEvent].FigNum;
                 int DataNum = Global.Events[currentEvent].DataConcernNum;
                 List<int> ld = Global.Events[currentEvent].localData;
                 // para[2..3] bound selfGratification and para[4..5] bound familyEvaluation.
                 if(para[2] > Global.selfGratification || Global.selfGratification > para[3])
                 {
                     flag = false;
                 }
                 if(para[4] > Global.familyEvaluation || Global.familyEvaluation > para[5])
                 {
                     flag = false;
                 }
                 Debug.Log("paraCot:" + para.Count + " 2+FigNum-1=" + (2+FigNum-1));
                 // Figure bounds: j runs from 2 to FigNum, reading para[2j+2] and para[2j+3] for
                 // FiguresConcern[j-1]; with FigNum = 3 these are para[6..7] for figure 1 and
                 // para[8..9] for figure 2.
                 for(int j = 2; j < 2+FigNum-1; j++)
                 {
                     if(para[j*2+2] > Global.Figures[Global.Events[currentEvent].FiguresConcern[j-1]].appreciation || Global.Figures[Global.Events[currentEvent].FiguresConcern[j-1]].appreciation > para[j*2+3])
                     {
                        flag = false;
                     }
                 }
                 // j continues from where the figure loop stopped, and the same j indexes
                 // localData; with FigNum = 2 and DataNum = 1, j = 3 checks ld[3] against para[8]
                 // and para[9].
                 for(int j = 2+FigNum-1; j < 2+FigNum-1+DataNum; j++)
                 {
                     if(para[j*2+2] > ld[j] || ld[j] > para[j*2+3])
                     {
                         flag = false;
                     }
                 }
                 // A skipped choice still consumes its i, so button names and opt keep the
                 // choice's original index.
                 if(!flag) continue;
             }
             GameObject chooseButton = Instantiate(initButton);
             chooseButton.name = "Btn" + i;
             chooseButton.transform.SetParent(GameObject.Find("DialogueSections").transform);
             chooseButton.transform.localScale = new Vector3(1f, 1f, 1f);
             // A fresh local per iteration is needed because a lambda capturing the for-loop
             // variable would see its final value in every button.
             int opt = i;
             chooseButton.GetComponent<Button>().onClick.AddListener(()=>
             {
                 // progCot still points at the op-2 instruction while the choices are shown, so
                 // para[1+opt] finds the chosen choice instruction, and that instruction's para[0]
                 // is the next line.
                 int tmpId = Global.Events[currentEvent].Instructs[progCot].para[1+opt];
                 progCot = Global.Events[currentEvent].Instructs[tmpId].para[0];
                 updateDialogue();
             });
             chooseButton.transform.Find("ChooseText1").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[instrId].text;
             SelectButton.Add(chooseButton);
         }
         for(int i = 0; i < SelectButton.Count; i++)
         {
             // Buttons are stacked 170 apart around the section centre at y = (Count/2 - i)*170;
             // three buttons land at 255, 85 and -85.
             Vector3 tmpV3 = new Vector3(0, (1f*SelectButton.Count/2 - i)*170f, 0);
             SelectButton[i].transform.position = GameObject.Find("DialogueSections").transform.position + tmpV3;
         }
         // Select makes the next updateDialogue rebuild the frame and remove these buttons.
         Stage = STAGE.Select;
    }

    /// <summary>
    /// Adds para[1] to selfGratification, para[2] to familyEvaluation and para[2+i] to the
    /// appreciation of FiguresConcern[i] for i from 1 to FigNum-1, updating the two gauges' sliders
    /// and labels.
    /// </summary>
    void updateData()
    {
         Global.selfGratification+=Global.Events[currentEvent].Instructs[progCot].para[1];
         GameObject.Find ("SelfGratification/Slider").GetComponent<Slider> ().value = Global.selfGratification;
         GameObject.Find ("SelfGratification/SelfValue").GetComponent<Text> ().text = Global.selfGratification.ToString();
         Global.familyEvaluation+=Global.Events[currentEvent].Instructs[progCot].para[2];
         GameObject.Find ("FamilyEvaluation/Slider").GetComponent<Slider> ().value = Global.familyEvaluation;
         GameObject.Find ("FamilyEvaluation/FamilyValue").GetComponent<Text> ().text = Global.familyEvaluation.ToString();
         for (int i = 1; i < Global.Events[currentEvent].FigNum; i++)
         {
             int tmpFigID = Global.Events[currentEvent].FiguresConcern[i];
             Global.Figures[tmpFigID].appreciation+=Global.Events[currentEvent].Instructs[progCot].para[i+2];
         }
    }

    /// <summary>
    /// para[0] is the 1-based index of a follow-up condition, and 0 means none, giving cndId -1.
    /// The condition needs both gauges strictly above entries [0] and [1], and each concerned
    /// figure's appreciation at least entry [1+i]. When it holds, the follow-up event named in
    /// EventsConcern[cndId] is queued on a figure and the scene lists are updated. Teardown then
    /// returns to the Scene stage.
    /// </summary>
    void DialogueEnd()
    {
        int cndId = Global.Events[currentEvent].Instructs[progCot].para[0]-1;
        if(cndId >= 0)
        {
            bool flag = true;
            if(Global.selfGratification <= Global.Events[currentEvent].EventsConcernsCondition[cndId][0] || Global.familyEvaluation <= Global.Events[currentEvent].EventsConcernsCondition[cndId][1])
            {
                flag = false;
            }
            for(int i = 1; i < Global.Events[currentEvent].FigNum; i++)
            {
                if(Global.Figures[Global.Events[currentEvent].FiguresConcern[i]].appreciation < Global.Events[currentEvent].EventsConcernsCondition[cndId][1+i])
                {
                    flag = false;
                }
            }
            if(flag)
            {
                int ScenarioId = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[cndId]];
                int FigureId1 = Global.Events[currentEvent].FiguresConcern[1];
                int FigureId2 = Global.Events[ScenarioId].FiguresConcern[1];
                // If the follow-up has the same partner, it is appended to that figure, which
                // leaves scene 6 for the scene of its current event. currentEventId was already
                // advanced at the sign click: with Events [4] and currentEventId 1, appending 9
                // makes the figure move to event 9's scene.
                if(FigureId1 == FigureId2)
                {
                    Global.Figures[FigureId1].Events.Add(ScenarioId);
                    Global.FigIdListOfScenes[6].Remove(FigureId1);
                    int tmpEventId = Global.Figures[FigureId1].currentEventId;
                    int tmpScenarioId = Global.Figures[FigureId1].Events[tmpEventId];
                    int tmpSceneId = Global.SceneName2Id[Global.Events[tmpScenarioId].SceneName];
                    Global.FigIdListOfScenes[tmpSceneId].Add(FigureId1);
                }
                else
                {
                    // If the partner differs, the follow-up goes to FigureId2. FigureId1 leaves
                    // scene 6 only if it still has an unplayed event, and FigureId2 is removed
                    // from scenes 1 through 6 and added to its current event's scene.
                    Global.Figures[FigureId2].Events.Add(ScenarioId);
                    int tmpEventId = Global.Figures[FigureId1].currentEventId;
                    if(tmpEventId < Global.Figures[FigureId1].Events.Count)
                    {
                        Global.FigIdListOfScenes[6].Remove(FigureId1);
                        int tmpScenarioId = Global.Figures[FigureId1].Events[tmpEventId];
                        int tmpSceneId = Global.SceneName2Id[Global.Events[tmpScenarioId].SceneName];
                        Global.FigIdListOfScenes[tmpSceneId].Add(FigureId1);
                    }
                    for(int i = 1; i <= 6; i++)
                    {
                        if(Global.FigIdListOfScenes[i].Exists(f=>f==FigureId2))
                        {
                            Global.FigIdListOfScenes[i].Remove(FigureId2);
                        }
                    }
                    int tmpEventId2 = Global.Figures[FigureId2].currentEventId;
                    int tmpScenarioId2 = Global.Figures[FigureId2].Events[tmpEventId2];
                    int tmpSceneId2 = Global.SceneName2Id[Global.Events[tmpScenarioId2].SceneName];
                    Global.FigIdListOfScenes[tmpSceneId2].Add(FigureId2);
                }
            }
        }
        // Layout rebuilds scene 6 from the updated lists, so figures moved elsewhere no longer
        // appear.
        GameObject.Destroy(Dialogue);
        GameObject.Destroy(Me);
        foreach (GameObject fig in NPC)
        {
            GameObject.Destroy(fig);
        }
        NPC.Clear();
        Stage = STAGE.Scene;
        foreach (GameObject g in arrowList)
        {
            g.SetActive(true);
        }
        Layout();
    }

    /// <summary>
    /// Setup runs only when ProcessManager.firstLoad is false; the arrows must be collected and
    /// FiguresInScene created before Layout uses them.
    /// </summary>
    void Start()
    {
        if(ProcessManager.firstLoad == false)
        {
            GameObject ArrowsButton = GameObject.Find("Arrows");
            arrowList = new List<GameObject>();
            foreach (Transform child in ArrowsButton.transform)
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
