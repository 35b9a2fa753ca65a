/*
 * Runs one scene of a story game: it draws the figures listed for scene 1, lets the player let
 * arriving figures in one at a time through a doorbell, and plays scripted event dialogues. On
 * first load, Start draws random origin and accident events, collects every figure they and their
 * chained events concern into the static FigOfThisPlay list, and uses CallDoorIdx as a cursor over
 * it. Layout rings the bell for the next unarrived entry and puts a sign over each figure whose
 * next event is ready. A sign, a group arrival or a named arrival calls TriggerEvent, which steps
 * through the event's Instructs by index progCot via updateDialogue, setSelection and updateData
 * until DialogueEnd queues follow-ups and calls Layout again. Play state lives in static fields
 * and in Global, so it outlasts scene reloads, while instance lists are rebuilt in Start.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProcessManager : MonoBehaviour
{
    /// <summary>
    /// Tracks which UI is up: the scene layout, a dialogue frame, or choice buttons; updateDialogue
    /// reads it to decide whether a frame must be rebuilt.
    /// </summary>
    private enum STAGE
    {
        Scene,
        Dialogue,
        Select
    }

    /// <summary>
    /// Static so that the play setup in Start runs once even though the component is created again
    /// on each load; it is cleared before the setup runs.
    /// </summary>
    public static bool firstLoad = true;
    /// <summary>
    /// Distinct event ids drawn in Start: two from [0, sce_follow) here, and three from [sce_acc,
    /// sce_grt) in AccidentList.
    /// </summary>
    public static List<int> OriginEventList;
    public static List<int> AccidentList;
    /// <summary>
    /// Index into FigOfThisPlay of the next entry that may ring the bell; it only grows, advanced
    /// by Greeting, its click listener and Layout's skip loop.
    /// </summary>
    public static int CallDoorIdx;
    /// <summary>
    /// Ordered arrival list in which each figure id appears at most once, since every add is
    /// guarded by Exists: main figures of origin events first, then of accidents, then others
    /// reached through the event queue.
    /// </summary>
    public static List<CallDoorInfo> FigOfThisPlay;
    /// <summary>
    /// One arrival entry: a figure id, the scene name (resolved through SceneName2Id) where the
    /// figure is placed on arrival, and a flag set once it is placed.
    /// </summary>
    public class CallDoorInfo
    {
        public int FigId;
        public string SceneName;
        public bool arrived;
    }
    private STAGE Stage;
    /// <summary>
    /// Navigation arrows, hidden while a greeting or dialogue is up and shown again when it closes.
    /// </summary>
    private List<GameObject> arrowList;
    /// <summary>
    /// Figure objects drawn by Layout; Greeting and TriggerEvent destroy and clear them before
    /// opening a frame.
    /// </summary>
    private List<GameObject> FiguresInScene;
    private GameObject DoorBell;
    /// <summary>
    /// Index into Global.Events of the event being played; every caller of TriggerEvent sets it
    /// first.
    /// </summary>
    private int currentEvent;
    /// <summary>
    /// Index into the current event's Instructs; each click's dispatch and each jump read and
    /// overwrite it.
    /// </summary>
    private int progCot;
    /// <summary>
    /// Speaker figures on the left side; updateDialogue swaps the single entry when a new named
    /// speaker talks.
    /// </summary>
    private List<GameObject> NPC;
    private GameObject Me;
    private GameObject Dialogue;
    private List<GameObject> SelectButton;
    /// <summary>
    /// Static flags that let each group's arrival event play at most once per play; Start resets
    /// them on first load.
    /// </summary>
    private static bool arrive2 = false;
    private static bool arrive3 = false;
    /// <summary>
    /// Handles a bell click for figure fid. If its name is in ScenarioFilename, an event plays
    /// instead of a greeting: one group of names plays event 8 once and places unarrived ids 11 and
    /// 12; another plays event 10 once and places ids 7 to 9; any other listed name plays the event
    /// at its ScenarioFilename index and is placed at once. Otherwise the scene is cleared and a
    /// greeting frame appears, whose click places the figure and redraws.
    /// </summary>
    private void Greeting(int fid)
    {
        if (Array.IndexOf(Global.ScenarioFilename, Global.Figures[fid].name) != -1)
        {
            // Once arrive2 is set, a later click for either name skips both inner blocks and
            // reaches the return at the end of the branch without changes.
            if ( (Global.Figures[fid].name == "何碧") || (Global.Figures[fid].name=="何建霓")) 
            {
                if(arrive2 == false) 
                {
                    arrive2 = true;
                    // The event index is fixed, not looked up by name, so the group shares one
                    // event whichever member rang.
                    currentEvent = 8;
                    // Every group member that has not arrived yet, the bell-ringer among them, is
                    // placed in the scene of its own entry.
                    foreach(var tmp in FigOfThisPlay)
                    {
                        if((tmp.FigId == 11 || tmp.FigId == 12) && tmp.arrived == false)
                        {
                            Global.FigIdListOfScenes[Global.SceneName2Id[tmp.SceneName]].Add(tmp.FigId);
                            Global.Figures[tmp.FigId].currentScene = Global.SceneName2Id[tmp.SceneName];
                            tmp.arrived = true;
                        }
                    }
                    // CallDoorIdx is not advanced here; when DialogueEnd calls Layout, its skip
                    // loop passes over the entries just marked arrived.
                    TriggerEvent();
                    return;
                }
            }
            else if ((Global.Figures[fid].name == "何建仁") || (Global.Figures[fid].name == "王丽娜") || (Global.Figures[fid].name == "何耀祖"))
            {
                if (arrive3 == false)
                {
                    arrive3 = true;
                    currentEvent = 10;
                    foreach (var tmp in FigOfThisPlay)
                    {
                        if ((tmp.FigId == 7 || tmp.FigId == 8 || tmp.FigId == 9) && tmp.arrived == false)
                        {
                            Global.FigIdListOfScenes[Global.SceneName2Id[tmp.SceneName]].Add(tmp.FigId);
                            Global.Figures[tmp.FigId].currentScene = Global.SceneName2Id[tmp.SceneName];
                            tmp.arrived = true;
                        }
                    }
                    TriggerEvent();
                    return;
                }
            }
            else 
            {
                // The event id is the name's position in ScenarioFilename, so that array's order
                // is read as matching Global.Events indices.
                currentEvent = Array.IndexOf(Global.ScenarioFilename, Global.Figures[fid].name);
                TriggerEvent();
                // Unlike the group branches, this places fid at the entry under CallDoorIdx, which
                // is the entry DoorBellRing was created for.
                Global.FigIdListOfScenes[Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName]].Add(fid);
                Global.Figures[fid].currentScene = Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName];
                FigOfThisPlay[CallDoorIdx].arrived = true;
                CallDoorIdx++;
                return;
            }
            return;
        }

        // Greeting path: hides the arrows and removes the bell, the scene figures and every sign
        // so the greeting frame stands alone.
        foreach(var tmp in arrowList)
        {
            tmp.SetActive(false);
        }
        GameObject.Destroy(DoorBell);
        foreach (var tmp in FiguresInScene)
        {
            GameObject.Destroy(tmp);
        }
        FiguresInScene.Clear();
        foreach (Transform tmp in GameObject.Find("Signs").transform)
        {
            GameObject.Destroy(tmp.gameObject);
        }
        // Same stage layout as TriggerEvent: the player at +450 on the right, the visitor at -450
        // on the left, both scaled 1.3, 300 below the Figures container.
        GameObject figurePrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[0]);
        Me = Instantiate(figurePrefab);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 pos0 = new Vector3(450, -300, 0);
        Me.transform.position = GameObject.Find("Figures").transform.position + pos0;
        GameObject figurePrefab2 = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[fid]);
        NPC = new List<GameObject>();
        GameObject npc = Instantiate(figurePrefab2);
        npc.name = Global.Figures[fid].name;
        npc.transform.SetParent(GameObject.Find("Figures").transform);
        npc.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 pos1 = new Vector3(-450, -300, 0);
        npc.transform.position = GameObject.Find("Figures").transform.position + pos1;
        NPC.Add(npc);
        GameObject dialoguePrefab = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(dialoguePrefab);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
        Vector3 pos2 = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("Canvas").transform.position + pos2;
        Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Figures[fid].name;
        // relationCall is indexed by the figure id looked up back from the same name.
        int tmp2 = Global.FigureName2Id[Global.Figures[fid].name];
        Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmp2];
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = "greetings";
        Dialogue.AddComponent<Button>();
        // Captures fid and does what the final branch above does, minus the event: places the
        // figure in its entry's scene, marks it arrived, advances CallDoorIdx, tears down the
        // greeting, shows the arrows and calls Layout, which rings for the next entry.
        Dialogue.GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.FigIdListOfScenes[Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName]].Add(fid);
            Global.Figures[fid].currentScene = Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName];
            FigOfThisPlay[CallDoorIdx].arrived = true;
            CallDoorIdx++;
            GameObject.Destroy(Dialogue);
            GameObject.Destroy(Me);
            foreach (var tmp in NPC)
            {
                GameObject.Destroy(tmp);
            }
            NPC.Clear();
            foreach(var tmp in arrowList)
            {
                tmp.SetActive(true);
            }
            Layout();
        });
    }
    /// <summary>
    /// Creates the bell button at (-200, 155) from the Signs container; the listener captures fid,
    /// so the click greets the figure that was next when Layout ran.
    /// </summary>
    private void DoorBellRing(int fid)
    {
        GameObject doorBellPrefab = Resources.Load<GameObject>("Prefabs/Sign1");
        DoorBell = Instantiate(doorBellPrefab);
        DoorBell.name = "DoorBell";
        DoorBell.transform.SetParent(GameObject.Find("Signs").transform);
        Vector3 tmp = new Vector3(-200, 155, 0);
        DoorBell.transform.position = GameObject.Find("Signs").transform.position + tmp;
        DoorBell.AddComponent<Button>();
        DoorBell.GetComponent<Button>().onClick.AddListener(() =>
        {
            Greeting(fid);
        });
    }
    /// <summary>
    /// Rebuilds the scene view: skips or places leading entries, rings the bell for the first entry
    /// that needs it, then draws every figure listed for scene 1, with a sign for each whose next
    /// event is ready. Runs from Start, after a greeting and after DialogueEnd.
    /// </summary>
    private void Layout() 
    {
        // Advances CallDoorIdx past entries already marked arrived, for example by a group event,
        // and past ids below 3, which never ring the bell: they are placed at once, and id 0 is
        // only marked arrived because it is the player's own figure.
        if(CallDoorIdx<FigOfThisPlay.Count)
        {
            // For entries with ids [0, 2, 5] and CallDoorIdx 0, id 0 is only marked arrived, id 2
            // is placed and marked, and the loop stops at 5, which gets the bell.
            while(CallDoorIdx < FigOfThisPlay.Count && (FigOfThisPlay[CallDoorIdx].FigId<3 || FigOfThisPlay[CallDoorIdx].arrived == true))
            {
                if(FigOfThisPlay[CallDoorIdx].FigId != 0 && FigOfThisPlay[CallDoorIdx].arrived == false)
                {
                    int tmpId = FigOfThisPlay[CallDoorIdx].FigId;
                    Global.FigIdListOfScenes[Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName]].Add(tmpId);
                    Global.Figures[tmpId].currentScene = Global.SceneName2Id[FigOfThisPlay[CallDoorIdx].SceneName];
                }
                FigOfThisPlay[CallDoorIdx].arrived = true;
                CallDoorIdx++;
            }
            // When every entry has arrived no bell is created, and only figures and signs are
            // drawn.
            if (CallDoorIdx < FigOfThisPlay.Count)
            {
                DoorBellRing(FigOfThisPlay[CallDoorIdx].FigId);
            }
        }
        // Only scene 1's list is drawn here, whatever Global.CurrentScene holds.
        for (int i=0;i<Global.FigIdListOfScenes[1].Count;i++)
        {
            // Declared inside the loop so each sign's listener captures its own event id.
            int eventId;
            GameObject figurePrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigIdListOfScenes[1][i]]);
            GameObject figure = Instantiate(figurePrefab);
            figure.name = Global.FigureName[Global.FigIdListOfScenes[1][i]];
            figure.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            figure.transform.SetParent(GameObject.Find("Figures").transform);
            // Figures are spread evenly over 1300 units centred on the container, x =
            // 1300*((i+1)/(n+1) - 0.5); for n = 3, i = 0, 1, 2 give -325, 0 and 325.
            Vector3 pos = new Vector3(1300 * ((i + 1f) / (Global.FigIdListOfScenes[1].Count + 1f) - 0.5f), -100, 0);
            figure.transform.position = GameObject.Find("Figures").transform.position + pos;
            int figId = Global.FigIdListOfScenes[1][i];
            // A sign appears only while the figure still has an unplayed event at currentEventId
            // in its Events list.
            if(Global.Figures[figId].currentEventId < Global.Figures[figId].Events.Count)
            {
                bool flag = true;
                eventId = Global.Figures[figId].Events[Global.Figures[figId].currentEventId];
                foreach(var t in Global.Events[eventId].FiguresConcern)
                {
                    // The event waits while any figure it concerns has an unarrived entry in
                    // FigOfThisPlay; ids with no entry there do not block it.
                    if(FigOfThisPlay.Exists(c=> c.FigId == t && c.arrived == false))
                    {
                        flag = false;
                        break;
                    }
                    
                }
                if(flag == true)
                {
                    GameObject signPrefab = Resources.Load<GameObject>("Prefabs/Sign2");
                    GameObject sign = Instantiate(signPrefab);
                    sign.name = "Sign:"+figId.ToString();
                    sign.transform.SetParent(GameObject.Find("Signs").transform);
                    sign.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    // The sign sits 100 right of its figure's x and 300 up, measured from the
                    // Canvas rather than the Figures container.
                    Vector3 tmp = new Vector3(100 + 1300 * ((i + 1f) / (Global.FigIdListOfScenes[1].Count + 1f) - 0.5f), 300, 0);
                    sign.transform.position = GameObject.Find("Canvas").transform.position + tmp;
                    sign.AddComponent<Button>();
                    // currentEventId is advanced before the event plays, so after Layout runs
                    // again the sign shows the figure's next event, or none.
                    sign.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        currentEvent = eventId;
                        Global.Figures[figId].currentEventId++;
                        TriggerEvent();
                    });
                }
            }
            FiguresInScene.Add(figure);
        }
    }
    /// <summary>
    /// Plays the next queued event for Global.CurrentScene and returns true; with an empty queue it
    /// changes nothing and returns false.
    /// </summary>
    private bool CheckAccident()
    {
        if (Global.EventQueue[Global.CurrentScene].Count != 0)
        {
            currentEvent = Global.EventQueue[Global.CurrentScene].Dequeue();
            TriggerEvent();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Starts playing Global.Events[currentEvent]: clears the bell, arrows, signs and scene
    /// figures, opens a frame at the first played instruction, and puts the player and the event's
    /// FiguresConcern[1] figure on stage.
    /// </summary>
    private void TriggerEvent()
    {
        if (DoorBell != null)
        {
            Destroy(DoorBell);
        }
        foreach (var tmp in arrowList) 
        {
            tmp.SetActive(false);
        }
        foreach (Transform tmp in GameObject.Find("Signs").transform)
        {
            GameObject.Destroy(tmp.gameObject);
        }
        for(int i=0; i<FiguresInScene.Count; i++)
        {
            GameObject.Destroy(FiguresInScene[i]);
        }
        FiguresInScene.Clear();
        // Playback begins at instruction 1, not 0.
        progCot = 1;
        Stage = STAGE.Dialogue;
        GameObject dialoguePrefab = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(dialoguePrefab);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
        Vector3 pos = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + pos;
        // A para1 of "0" marks narration and blanks the name and relation labels; any other value
        // must be a key of FigureName2Id.
        if(Global.Events[currentEvent].Instructs[progCot].para1 == "0")
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
            int tmp = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmp];
        }
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        Dialogue.AddComponent<Button>();
        // Each click reads currentEvent and progCot at click time and dispatches on op: ops 1, 6,
        // 7 and 8 jump to para[0] and redisplay, op 2 swaps the frame for choice buttons, op 3
        // applies updateData before jumping, and op 5 ends the event; any other op leaves the
        // frame as it is.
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
                // updateData runs before progCot changes, so it reads the deltas of this op-3
                // instruction itself.
                updateData();
                progCot = Global.Events[currentEvent].Instructs[progCot].para[0];
                updateDialogue();
            }
            else if (Global.Events[currentEvent].Instructs[progCot].op == 5)
            {
                DialogueEnd();
            }
            else if(Global.Events[currentEvent].Instructs[progCot].op == 6)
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
        GameObject figurePrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[0]);
        Me = Instantiate(figurePrefab);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 pos0 = new Vector3(450, -300, 0);
        Me.transform.position = GameObject.Find("Figures").transform.position + pos0;
        // The left speaker is FiguresConcern[1], the same slot Start treats as an event's main
        // figure.
        GameObject figurePrefab2 = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
        NPC = new List<GameObject>();
        GameObject npc = Instantiate(figurePrefab2);
        npc.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
        npc.transform.SetParent(GameObject.Find("Figures").transform);
        npc.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        Vector3 pos1 = new Vector3(-450, -300, 0);
        npc.transform.position = GameObject.Find("Figures").transform.position + pos1;
        NPC.Add(npc);
    }
    /// <summary>
    /// Shows instruction progCot. In Dialogue stage it reuses the frame and swaps the left figure
    /// for a new named speaker; in Select stage it removes the choice buttons and builds a fresh
    /// frame with its own listener. Either way it leaves the stage at Dialogue.
    /// </summary>
    private void updateDialogue()
    {
        if (Stage == STAGE.Dialogue)
        {
            // The left figure is replaced only for a named speaker who is neither narration, the
            // one fixed name excluded here, nor the figure already shown, so a line by the
            // excluded name keeps the current figure.
            if (Global.Events[currentEvent].Instructs[progCot].para1 != "0" && 
                Global.Events[currentEvent].Instructs[progCot].para1 != "何家欢" && 
                Global.Events[currentEvent].Instructs[progCot].para1 != NPC[0].name)
            {
                GameObject.Destroy(NPC[0]);
                NPC.Clear();
                GameObject figurePrefab = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]);
                NPC = new List<GameObject>();
                GameObject npc = Instantiate(figurePrefab);
                npc.name = Global.Events[currentEvent].Instructs[progCot].para1;
                npc.transform.SetParent(GameObject.Find("Figures").transform);
                npc.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                Vector3 pos = new Vector3(-450, -300, 0);
                npc.transform.position = GameObject.Find("Figures").transform.position + pos;
                NPC.Add(npc);
            }
            if(Global.Events[currentEvent].Instructs[progCot].para1 == "0")
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
            }
            else
            {
                Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].para1;
                int tmp = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmp];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if (Stage == STAGE.Select)
        {
            // setSelection destroyed the frame, so a new one is built here together with its click
            // listener.
            foreach (var tmp in SelectButton)
            {
                GameObject.Destroy(tmp);
            }
            SelectButton.Clear();
            GameObject dialoguePrefab = Resources.Load<GameObject>("Prefabs/DialogueFrame");
            Dialogue = Instantiate(dialoguePrefab);
            Dialogue.name = "Dialogue";
            Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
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
                int tmp = Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1];
                Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[tmp];
            }
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
            Dialogue.AddComponent<Button>();
            // Dispatches as TriggerEvent's listener does for ops 1, 2, 3 and 5.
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
            });
        }
        // Set after both branches, so the next call takes the frame-reuse path.
        Stage = STAGE.Dialogue;
    }

    /// <summary>
    /// Swaps the frame for one button per option that passes its checks. The current instruction
    /// holds the option count in para[0] and the option instruction indices in para[1..n]; each
    /// option instruction holds its text, its jump target in para[0], and in para[1] a flag that
    /// turns on range checks.
    /// </summary>
    private void setSelection()
    {
        GameObject.Destroy(Dialogue);
        SelectButton = new List<GameObject>();
        int n = Global.Events[currentEvent].Instructs[progCot].para[0];
        GameObject selectPrefab = Resources.Load<GameObject>("Prefabs/Choose");
        for(int i=0; i<n; i++)
        {
            int tmp1 = Global.Events[currentEvent].Instructs[progCot].para[1 + i];
            // Flag 1 turns on inclusive [min, max] checks: para[2..3] on selfGratification,
            // para[4..5] on familyEvaluation, then one pair for each concerned figure, then one
            // for each localData entry, and any failure hides the option. With para[2] = 10 and
            // para[3] = 50, a value of 50 passes and 51 fails.
            if(Global.Events[currentEvent].Instructs[tmp1].para[1] == 1)
            {
                bool flag = true;
                List<int> para = Global.Events[currentEvent].Instructs[tmp1].para;
                int FigNum = Global.Events[currentEvent].FigNum;
                int DataConcernNum = Global.Events[currentEvent].DataConcernNum;
                List<int> localData = Global.Events[currentEvent].localData;
                if(para[2]> Global.selfGratification || Global.selfGratification > para[3])
                {
                    flag = false;
                }
                if (para[4] > Global.familyEvaluation || Global.familyEvaluation > para[5])
                {
                    flag = false;
                }
                // For t = 2, the bounds are read from para[6] and para[7] and checked against
                // FiguresConcern[1]. Each later t uses the next pair and the next figure. The bounds
                // are inclusive, so a value equal to min or max passes.
                for (int t = 2; t < 2 + FigNum - 1; t++)
                {
                    if (para[t * 2 + 2] > Global.Figures[Global.Events[currentEvent].FiguresConcern[t - 1]].appreciation ||
                            Global.Figures[Global.Events[currentEvent].FiguresConcern[t - 1]].appreciation > para[t * 2 + 3])
                    {
                        flag = false;
                    }
                 }
                // These pairs follow the figure pairs, and localData is indexed by the same t;
                // with FigNum 3 and DataConcernNum 2, t runs 4 and 5, reading para[10..13] against
                // localData[4] and localData[5].
                for (int t = 2 + FigNum - 1; t < 2 + FigNum - 1 + DataConcernNum; t++)
                {
                    if (para[t * 2 + 2] > localData[t] || localData[t] > para[t * 2 + 3])
                    {
                        flag = false;
                    }
                }
                if(flag == false)
                {
                    continue;
                }
            }
            GameObject select = Instantiate(selectPrefab);
            // Names keep the option index i, so hidden options leave gaps in the button names.
            select.name = "Btn" + i.ToString();
            select.transform.SetParent(GameObject.Find("DialogueSections").transform);
            select.transform.localScale = new Vector3(1, 1, 1);
            // Copies i because a for-loop variable is shared by every closure made in the loop.
            int opt = i;
            select.GetComponent<Button>().onClick.AddListener(() => {
                // Re-reads the selection instruction at progCot, which stays unchanged while the
                // buttons are up, and jumps to the chosen option's para[0].
                int nextInstruct = Global.Events[currentEvent].Instructs[progCot].para[1 + opt];
                progCot = Global.Events[currentEvent].Instructs[nextInstruct].para[0];
                updateDialogue();
            });
            select.transform.Find("ChooseText1").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[tmp1].text;
            SelectButton.Add(select);
        }
        for (int i = 0; i < SelectButton.Count; i++)
        {
            // Buttons stack downward from (count/2)*170, so three buttons get y = 255, 85 and -85;
            // positions use SelectButton.Count, so hidden options leave no gaps.
            Vector3 pos = new Vector3(0, (1f* SelectButton.Count/ 2 - i) * 170, 0);
            SelectButton[i].transform.position = GameObject.Find("DialogueSections").transform.position + pos;
        }
        // The Select stage makes the next updateDialogue build a new frame.
        Stage = STAGE.Select;
    }
    /// <summary>
    /// Applies the current instruction's deltas: para[1] to selfGratification and para[2] to
    /// familyEvaluation, each copied to its slider and label, then para[i+2] to the appreciation of
    /// FiguresConcern[i] for i from 1 to FigNum-1. With FigNum 3, para[3] and para[4] go to
    /// FiguresConcern[1] and [2].
    /// </summary>
    private void updateData()
    {
        Global.selfGratification += Global.Events[currentEvent].Instructs[progCot].para[1];
        GameObject.Find("SelfGratification/Slider").GetComponent<Slider>().value = Global.selfGratification;
        GameObject.Find("SelfGratification/SelfValue").GetComponent<Text>().text = Global.selfGratification.ToString();
        Global.familyEvaluation += Global.Events[currentEvent].Instructs[progCot].para[2];
        GameObject.Find("FamilyEvaluation/Slider").GetComponent<Slider>().value = Global.familyEvaluation;
        GameObject.Find("FamilyEvaluation/FamilyValue").GetComponent<Text>().text = Global.familyEvaluation.ToString();
        for (int i=1; i<Global.Events[currentEvent].FigNum; i++)
        {
            int tmp = Global.Events[currentEvent].FiguresConcern[i];
            Global.Figures[tmp].appreciation += Global.Events[currentEvent].Instructs[progCot].para[i + 2];
        }
    }

    /// <summary>
    /// Closes an event. The ending instruction's para[0] picks a follow-up: 0 means none, and k
    /// means EventsConcern[k-1], guarded by EventsConcernsCondition[k-1]. If the guard holds, the
    /// follow-up is given to a figure and figures move to their scenes; then the stage is torn down
    /// and Layout redraws.
    /// </summary>
    private void DialogueEnd()
    {
        int j = Global.Events[currentEvent].Instructs[progCot].para[0] - 1;
        if(j >= 0)
        {
            bool flag = true;
            // Both totals must exceed their bounds strictly, while each concerned figure's
            // appreciation need only reach entry 1+i; with entry 0 = 20, a selfGratification of 20
            // blocks the follow-up.
            if(Global.selfGratification <= Global.Events[currentEvent].EventsConcernsCondition[j][0] || Global.familyEvaluation <= Global.Events[currentEvent].EventsConcernsCondition[j][1])
            {
                flag = false;
            }
            for (int i = 1; i < Global.Events[currentEvent].FigNum; i++)
            {
                if(Global.Figures[(Global.Events[currentEvent].FiguresConcern[i])].appreciation
                    < Global.Events[currentEvent].EventsConcernsCondition[j][1 + i])
                {
                    flag = false;
                }
            }
            if(flag == true)
            {
                int eid = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[j]];
                int fid1 = Global.Events[currentEvent].FiguresConcern[1];
                int fid2 = Global.Events[eid].FiguresConcern[1];
                // Same main figure: the follow-up joins its list, and the figure moves from scene
                // 1 to the scene of its event at currentEventId, which can be the follow-up just
                // added.
                if (fid1 == fid2)
                {
                    Global.Figures[fid1].Events.Add(eid);
                    Global.FigIdListOfScenes[1].Remove(fid1);
                    int curId = Global.Figures[fid1].currentEventId;
                    int curEvent = Global.Figures[fid1].Events[curId];
                    int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                    Global.FigIdListOfScenes[sceneId].Add(fid1);
                }
                else
                {
                    // Different figures: the follow-up goes to fid2, fid1 leaves scene 1 only if
                    // it still has an unplayed event, and fid2 is removed from scenes 1 to 6 and
                    // re-added to the scene of its event at currentEventId.
                    Global.Figures[fid2].Events.Add(eid);
                    int curId = Global.Figures[fid1].currentEventId;
                    if (curId < Global.Figures[fid1].Events.Count)
                    {
                        Global.FigIdListOfScenes[1].Remove(fid1);
                        int curEvent = Global.Figures[fid1].Events[curId];
                        int sceneId = Global.SceneName2Id[Global.Events[curEvent].SceneName];
                        Global.FigIdListOfScenes[sceneId].Add(fid1);
                    }
                    for(int i=1; i<= 6; i++)
                    {
                        if (Global.FigIdListOfScenes[i].Exists(f=>f==fid2) == true)
                        {
                            Global.FigIdListOfScenes[i].Remove(fid2);
                        }
                    }
                    int curId2 = Global.Figures[fid2].currentEventId;
                    int curEvent2 = Global.Figures[fid2].Events[curId2];
                    int sceneId2 = Global.SceneName2Id[Global.Events[curEvent2].SceneName];
                    Global.FigIdListOfScenes[sceneId2].Add(fid2);
                }
            }
        }
        // Teardown runs whether or not a follow-up was queued, then the arrows return and Layout
        // redraws.
        GameObject.Destroy(Dialogue);
        GameObject.Destroy(Me);
        foreach(var tmp in NPC)
        {
            GameObject.Destroy(tmp);
        }
        NPC.Clear();
        Stage = STAGE.Scene;
        foreach (var tmp in arrowList)
        {
            tmp.SetActive(true);
        }
        Layout();
    }
    // Start is called before the first frame update
    void Start()
    {
        if(firstLoad == true)
        {
            firstLoad = false;
            //产生起始事件
            OriginEventList = new List<int>();
            AccidentList = new List<int>();
            FigOfThisPlay = new List<CallDoorInfo>();
            Queue<int> q = new Queue<int>();
            System.Random r = new System.Random();
            // Draws two distinct origin events; repeated draws are discarded, so sce_follow must
            // be at least 2 for this loop to end.
            while (OriginEventList.Count < 2)
            {
                int eid = r.Next() % Global.sce_follow;
                if (OriginEventList.Exists(e => e == eid) == false)
                {
                    Debug.Log("originevent:" + eid.ToString());
                    OriginEventList.Add(eid);
                    q.Enqueue(eid);
                    // An entry's scene comes from the first drawn event that names this figure as
                    // its main figure; later events only add to its Events list.
                    int MainFigId = Global.Events[eid].FiguresConcern[1];
                    if(!FigOfThisPlay.Exists(c=> c.FigId == MainFigId))
                    {
                        CallDoorInfo tmp = new CallDoorInfo();
                        tmp.FigId = MainFigId;
                        tmp.SceneName = Global.Events[eid].SceneName;
                        tmp.arrived = false;
                        FigOfThisPlay.Add(tmp);
                    }
                    Global.Figures[MainFigId].Events.Add(eid);
                    Debug.Log("M+E:"+MainFigId.ToString()+" "+eid.ToString());
                }
            }
            while (AccidentList.Count < 3)
            {
                // Accident ids fall in [sce_acc, sce_grt): with sce_acc 10 and sce_grt 20, Next()
                // % 10 + 10 gives 10 to 19, and that range must hold at least three ids.
                int eid = r.Next() % (Global.sce_grt - Global.sce_acc) + Global.sce_acc;
                if (AccidentList.Exists(e => e == eid) == false)
                {
                    AccidentList.Add(eid);
                    q.Enqueue(eid);
                    int MainFigId = Global.Events[eid].FiguresConcern[1];
                    if (!FigOfThisPlay.Exists(c => c.FigId == MainFigId))
                    {
                        CallDoorInfo tmp = new CallDoorInfo();
                        tmp.FigId = MainFigId;
                        tmp.SceneName = Global.Events[eid].SceneName;
                        tmp.arrived = false;
                        FigOfThisPlay.Add(tmp);
                    }
                    Global.Figures[MainFigId].Events.Add(eid);
                    Debug.Log("acc:M+E:" + MainFigId.ToString() + " " + eid.ToString());
                }
            }
            // Breadth-first walk over the drawn events and every event reachable through
            // EventsConcern; each concerned figure without an entry yet is added with one fixed
            // scene name, but no event is added to its Events list here.
            while(q.Count!= 0)
            {
                int tmp = q.Dequeue();
                foreach(var fid in Global.Events[tmp].FiguresConcern)
                {
                    if (!FigOfThisPlay.Exists(c => c.FigId == fid))
                    {
                        CallDoorInfo tmp2 = new CallDoorInfo();
                        tmp2.FigId = fid;
                        tmp2.SceneName = "Scene02_客厅";
                        tmp2.arrived = false;
                        FigOfThisPlay.Add(tmp2);
                    }
                }
                foreach(var ename in Global.Events[tmp].EventsConcern)
                {
                    q.Enqueue(Global.ScenarioName2Id[ename]);
                }
            }
            // Resets the cursor and the group-arrival flags for the new play.
            CallDoorIdx = 0;
            arrive2 = false;
            arrive3 = false;
            //创建人物索引
            for (int i=1; i<=6; i++)
            {
                // Scene lists keyed 1 to 6 are created only on first load; DialogueEnd walks these
                // same keys.
                Global.FigIdListOfScenes.Add(i, new List<int>());
            }
        }
        // Runs on every load, since the arrow and figure lists belong to this instance and must
        // exist before Layout draws.
        GameObject arrows = GameObject.Find("Arrows");
        arrowList = new List<GameObject>();
        foreach (Transform tmp in arrows.transform)
        {
            arrowList.Add(tmp.gameObject);
        }
        FiguresInScene = new List<GameObject>();
        Layout();
        Stage = STAGE.Scene;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
