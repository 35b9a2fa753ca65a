/*
 * Runs one scene of a dialogue-driven game. On the very first load it shows a doorbell sign that
 * plays a scripted guide sequence parsed from a whitespace-separated text resource. On later loads
 * it lays out the figures listed for scene index 3, each with a clickable sign for its pending
 * event. Clicking a sign starts a Global.Events event whose instructions are stepped through by
 * progCot, and the dialogue frame's click listener dispatches on each instruction's op to advance,
 * apply stat changes, show choice buttons or end. DialogueEnd checks stats against the event's
 * follow-up conditions, moves figures between Global.FigIdListOfScenes entries, tears the dialogue
 * down and calls Layout again, so the scene returns to its sign view.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ProcessManager_3 : MonoBehaviour
{
    /// <summary>
    /// Resources.Load path, without extension, of the text asset that LoadDirection parses.
    /// </summary>
    private string docname = "Scenario/引导文案";
    /// <summary>
    /// Static, so it survives scene reloads for the rest of the run; Start sets it false after its
    /// first pass, so Global initialization and the guide sequence happen only once.
    /// </summary>
    public static bool firstLoad = true;
    
    // 定义了一段引导剧情
    private void LoadDirection()
    {
        // Parses the guide script into docDirection as a flat token stream, with cot as the read
        // cursor; every field is read in a fixed order, so a missing or extra token shifts every
        // later read.
        docDirection = new Global.Event();
        
        TextAsset textAsset = Resources.Load<TextAsset>(docname);
        // Split() with no arguments splits on any whitespace, so tokens cannot contain spaces, and
        // runs of whitespace yield empty strings that the loop below drops.
        string[] words = textAsset.text.Split();
        List<string> contents = new List<string>();
        foreach(string s in words) 
        {
            if(s!="")
            {
                contents.Add(s);
            }
        }

        // The first two tokens are skipped; reading begins at the third.
        int cot = 2;

        docDirection.SceneName = contents[cot++];

        docDirection.FigNum = int.Parse(contents[cot++]);
        docDirection.FiguresConcern = new List<int>();
        // Each figure name must be a key of Global.FigureName2Id or the lookup throws; ids keep
        // the file order, and index 1 is the one later shown as the NPC portrait.
        for(int i=0;i<docDirection.FigNum;i++)
        {
            string name = contents[cot++];
            docDirection.FiguresConcern.Add(Global.FigureName2Id[name]);
        }

        docDirection.DataConcernNum = int.Parse(contents[cot++]);
        docDirection.localData = new List<int>();
        // Slot count is 2 + FigNum - 1 + DataConcernNum: two main stats, one slot per concerned
        // figure except FiguresConcern[0], then the extra data values. For example FigNum 3 with
        // DataConcernNum 1 reads 2 + 2 + 1 = 5 integers, and the same width is reused for every
        // condition vector below.
        for(int j=0;j<2+docDirection.FiguresConcern.Count-1+docDirection.DataConcernNum;j++)
        {
            // 0 自我满足 1 家庭评价 2---FigNum 4--? 5--? ...
            docDirection.localData.Add(int.Parse(contents[cot++]));
        }

        docDirection.EventsConcernNum = int.Parse(contents[cot++]);
        docDirection.EventsConcern = new List<string>();
        docDirection.EventsConcernsCondition = new List<List<int>>();
        // Each follow-up event is a name followed by one condition vector of the slot width, the
        // same layout DialogueEnd reads from Global.Events entries.
        for(int i=0;i<docDirection.EventsConcernNum;i++)
        {
            docDirection.EventsConcern.Add(contents[cot++]);
            List<int> thrEventsConcernCondition = new List<int>();
            for(int j=0;j<2+docDirection.FiguresConcern.Count-1+docDirection.DataConcernNum;j++)
            {
                // 0 自我满足 1 家庭评价 2---FigNum 4--? 5--? ...
                thrEventsConcernCondition.Add(int.Parse(contents[cot++]));

            }
            docDirection.EventsConcernsCondition.Add(thrEventsConcernCondition);
        }
        
        docDirection.Instructs = new List<Global.Instruct>();
        
		// A blank instruction at index 0 makes the list 1-based, so instruction numbers in the
		// script, including jump targets, index Instructs directly and play starts at progCot 1.
		docDirection.Instructs.Add(new Global.Instruct());
		
        int instructionNum = int.Parse(contents[cot++]);
        for(int i=1;i<=instructionNum;i++)
        {   
            // One token before each op is skipped without being read.
            cot++;

            Global.Instruct ins=new Global.Instruct();
            ins.op = int.Parse(contents[cot++]);
            ins.para = new List<int>();

			// Ops 1 to 5 all begin with para1 (the speaker name, or "0" for none) and text; what
			// follows depends on the op, and a value outside 1 to 5 reads no further tokens.
			if(ins.op==1)
			{
				ins.para1 = contents[cot++];
                ins.text = contents[cot++];
                ins.para.Add(int.Parse(contents[cot++])); // nextline
			}
			else if (ins.op==2)
			{
				ins.para1 = contents[cot++];
                ins.text = contents[cot++];
				// para[0] is the choice count and para[1..count] are the instruction numbers of
				// the op 4 option lines; setSelection reads them in that order.
				ins.para.Add(int.Parse(contents[cot++])); // choice_num
				for(int j=0;j<ins.para[0];j++)
                {
                    ins.para.Add(int.Parse(contents[cot++])); // nextverse_num
                }
			}
			else if (ins.op==3)
            {
                ins.para1 = contents[cot++];
                ins.text = contents[cot++];
				// para[0] is the next instruction and para[1..] are deltas in slot order, which
				// updateData adds: para[1] to self satisfaction, para[2] to family evaluation,
				// para[2+i] to FiguresConcern[i].
				ins.para.Add(int.Parse(contents[cot++]));
                for(int j=0;j<2+docDirection.FiguresConcern.Count-1+docDirection.DataConcernNum;j++)
                {
                    // 0 自我满足 1 家庭评价 2---FigNum 4--? 5--? ...
                    ins.para.Add(int.Parse(contents[cot++]));
                }

            }
			else if (ins.op==4) // choice的条件句
			{
				ins.para1 = contents[cot++];
				ins.text = contents[cot++];
				ins.para.Add(int.Parse(contents[cot++])); // 指向的句子
				ins.para.Add(int.Parse(contents[cot++])); // 0表示无条件
				// Condition values are read only when the flag is 1; otherwise the option holds
				// just its target and the flag.
				if(ins.para[1]==1)
                {
                    for(int j=0;j<2+docDirection.FiguresConcern.Count-1+docDirection.DataConcernNum;j++)
                    {
                        // 0 自我满足 1 家庭评价 2---FigNum 4--? 5--? ...
                        ins.para.Add(int.Parse(contents[cot++]));
                    }
                }
			}
			else if (ins.op==5)
			{
				// end
				ins.para1 = contents[cot++];
                ins.text = contents[cot++];
                // DialogueEnd reads para[0] of an op 5 instruction as a 1-based index into
                // EventsConcern, with 0 meaning no follow-up event.
                ins.para.Add(int.Parse(contents[cot++]));
			}
			
            docDirection.Instructs.Add(ins);

        }
    }
    
    /// <summary>
    /// Hidden in Start during the guide and shown again by DirectionEnd.
    /// </summary>
    private GameObject arrowU;
    private GameObject DoorBell;
    private GameObject Dialogue;
    /// <summary>
    /// Choice buttons created by setSelection and destroyed by updateDialogue when it leaves the
    /// Select stage.
    /// </summary>
    private List<GameObject> SelectButton;
    /// <summary>
    /// Portrait from Global.FigureFilename[0], placed right of the Figures anchor; NPC holds the
    /// portrait placed to the left.
    /// </summary>
    private GameObject Me;
	/// <summary>
	/// Holds at most one portrait; updateDialogue replaces it when a different speaker talks.
	/// </summary>
	private List<GameObject> NPC;

    /// <summary>
    /// Guide sequence parsed by LoadDirection and used only by TriggerDirectionEvent,
    /// updateDirection and DirectionEnd, separately from Global.Events.
    /// </summary>
    private Global.Event docDirection;
	

	
    /// <summary>
    /// Index of the instruction on screen in whichever Instructs list is playing; click listeners
    /// read it at click time, not when they were attached.
    /// </summary>
    private int progCot;
    /// <summary>
    /// Scene while signs are shown, Dialogue while the frame is up, Select while choice buttons
    /// replace the frame.
    /// </summary>
    private STAGE Stage;
    /// <summary>
    /// Children of the Arrows object, hidden while an event plays and shown again when it ends.
    /// </summary>
    private List<GameObject> arrowList;
    /// <summary>
    /// Portraits created by Layout and destroyed by TriggerEvent.
    /// </summary>
    private List<GameObject> FiguresInScene;

    private enum STAGE
    {
        Scene,
        Dialogue,
        Select
    }

    /// <summary>
    /// Shows docDirection.Instructs[progCot] in the existing frame. Both portraits are created
    /// once, at the first shown instruction whose speaker is not "0", and stay for the rest of the
    /// guide; the left one is docDirection.FiguresConcern[1] whoever speaks.
    /// </summary>
    private void updateDirection()
    {
        // 加载图片
        if(docDirection.Instructs[progCot].para1!="0" && Me==null)
        {
            GameObject Me_obj = Resources.Load<GameObject>("Prefabs/Figures/"+Global.FigureFilename[0]);
            Me = Instantiate(Me_obj);
            Me.name = "Me";
            Me.transform.SetParent(GameObject.Find("Figures").transform);
            Me.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
            Vector3 posOffsetMe = new Vector3(450, -300, 0);
            Me.transform.position = GameObject.Find("Figures").transform.position + posOffsetMe;
            
            GameObject NPC_obj = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[docDirection.FiguresConcern[1]]);
            
			NPC = new List<GameObject>();
			GameObject NPC_tmp = Instantiate(NPC_obj);
			NPC_tmp.name = Global.FigureName[docDirection.FiguresConcern[1]];
			NPC_tmp.transform.SetParent(GameObject.Find("Figures").transform);
            NPC_tmp.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
            Vector3 posOffsetNPC = new Vector3(-450, -300, 0);
            NPC_tmp.transform.position = GameObject.Find("Figures").transform.position + posOffsetNPC;
			NPC.Add(NPC_tmp);
			
        }

        // 修改文本
        if(docDirection.Instructs[progCot].para1=="0")
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else
        {
            // The speaker name must be a Global.FigureName2Id key; its id selects the relationship
            // label from Global.relationCall, while a speaker of "0" blanks both labels.
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = docDirection.Instructs[progCot].para1;
            int figId = Global.FigureName2Id[docDirection.Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[figId];
        }
        
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = docDirection.Instructs[progCot].text;
    }

    /// <summary>
    /// Tears down the guide's frame and portraits and shows ArrowU again; Stage is left unchanged.
    /// </summary>
    private void DirectionEnd()
    {

        Destroy(Dialogue);
        Destroy(Me);
		foreach(GameObject obj in NPC)
		{
			Destroy(obj);
		}
		NPC.Clear();
        arrowU.SetActive(true);
        
    }

    private void TriggerDirectionEvent()
    {
        // Starts the guide at instruction 1, index 0 being the blank placeholder. No portraits are
        // created here; updateDirection creates them on the first instruction reached by a click
        // whose speaker is not "0".
        progCot = 1;
        GameObject Dialogue_obj = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(Dialogue_obj);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);
        Vector3 posOffsetDia = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + posOffsetDia;
        // 1 初始化 
        if(docDirection.Instructs[progCot].para1=="0")
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = "";
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = "";
        }
        else
        {
            Dialogue.transform.Find("SpeakerName").GetComponent<Text>().text = docDirection.Instructs[progCot].para1;
            int figId = Global.FigureName2Id[docDirection.Instructs[progCot].para1];
            Dialogue.transform.Find("RelationshipText").GetComponent<Text>().text = Global.relationCall[figId];
        }
        
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = docDirection.Instructs[progCot].text;
        Dialogue.AddComponent<Button>();
        
        // The listener reads progCot when clicked. Only op 1 (jump to para[0]) and op 5 (end) act,
        // and a click on any other op does nothing.
        Dialogue.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (docDirection.Instructs[progCot].op == 1)
            {
                progCot = docDirection.Instructs[progCot].para[0];
                updateDirection();
            }
            else if (docDirection.Instructs[progCot].op == 5)
            {
                DirectionEnd();
            }
        });
    }
	
	

	/// <summary>
	/// Builds the scene view from Global.FigIdListOfScenes[3]: one portrait per listed figure and,
	/// when allowed, a sign that starts that figure's next event.
	/// </summary>
	private void Layout()
	{
		// 载入物体
		for(int i=0;i<Global.FigIdListOfScenes[3].Count;i++)
		{
			// 载入图片
			GameObject image = Instantiate(Resources.Load<GameObject>("Prefabs/Figures/"+Global.FigureFilename[Global.FigIdListOfScenes[3][i]]));
			image.name = Global.FigureName[Global.FigIdListOfScenes[3][i]];
			image.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
			image.transform.SetParent(GameObject.Find("Figures").transform);
			// Figures are spread evenly across 1300 units centred on the anchor, x = 1300 *
			// ((i+1)/(n+1) - 0.5); with n = 3 this gives -325, 0 and 325, and with n = 1 it gives
			// 0.
			Vector3 image_offset = new Vector3(1300f*((i+1f)/(Global.FigIdListOfScenes[3].Count+1f)-0.5f), -100, 0);
			image.transform.position =  GameObject.Find("Figures").transform.position + image_offset;

			// 载入标签
			int figId = Global.FigIdListOfScenes[3][i];
            Debug.Log("1:"+Global.Figures[figId].currentEventId+" 2:"+Global.Figures[figId].Events.Count);
            // currentEventId indexes the figure's Events list; once it reaches Count the figure
            // has no pending event and gets no sign.
            if(Global.Figures[figId].currentEventId < Global.Figures[figId].Events.Count)
            {
                bool flag=true;
                int eventId = Global.Figures[figId].Events[Global.Figures[figId].currentEventId];

                // 得所有人都上场才可以进入
                foreach(int PersonId in Global.Events[eventId].FiguresConcern)
                {
                    List<ProcessManager.CallDoorInfo> FigsPlace = ProcessManager.FigOfThisPlay;
                    if(FigsPlace.Exists((c) => c.FigId == PersonId && c.arrived == false))
                    {
                        flag = false;
                        break;
                    }
                }

                if(flag == true)
                {
                    GameObject Sign = Instantiate(Resources.Load<GameObject>("Prefabs/Sign2"));
                    Sign.name = "Sign:" + figId.ToString();
                    Sign.transform.SetParent(GameObject.Find("Signs").transform);

                    Sign.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
                    // Same x as the portrait shifted 100 to the right, but offset from the Canvas
                    // rather than from the Figures anchor.
                    Vector3 Sign_offset = new Vector3(100f+1300f*((i+1f)/(Global.FigIdListOfScenes[3].Count+1f)-0.5f), 300, 0);
                    Sign.transform.position =  GameObject.Find("Canvas").transform.position + Sign_offset;

                    Sign.AddComponent<Button>();
                    // eventId and figId are declared inside the loop, so each listener keeps its
                    // own values. The click consumes the event by advancing currentEventId before
                    // TriggerEvent runs, so the same event is not offered again, and DialogueEnd
                    // works from the advanced index.
                    Sign.GetComponent<Button>().onClick.AddListener(() => 
                    {   
                        currentEvent = eventId;
                        Global.Figures[figId].currentEventId++;
                        TriggerEvent();
                        
                    });
                }
            }
			FiguresInScene.Add(image);
		}
	}
	
	/// <summary>
	/// Index into Global.Events of the event being played, set by a sign click.
	/// </summary>
	private int currentEvent;
    
	
	/// <summary>
	/// Switches from scene view to dialogue. It hides the arrows and destroys every sign and
	/// laid-out portrait, then builds the frame for instruction 1 of Global.Events[currentEvent],
	/// with the player portrait on the right and FiguresConcern[1] on the left.
	/// </summary>
	private void TriggerEvent()
    {
        foreach(GameObject obj in arrowList)
        {
            obj.SetActive(false);
        }
        foreach(Transform child in GameObject.Find("Signs").transform)
        {
            Destroy(child.gameObject);
        }
		for(int i=0;i<FiguresInScene.Count;i++)
		{
			Destroy(FiguresInScene[i]);
		}
		FiguresInScene.Clear();
//------------------------------------------------------------------------------

        // 1 初始化 
        progCot = 1;
        // Stage must be Dialogue here so that updateDialogue edits this frame in place rather than
        // rebuilding it.
        Stage = STAGE.Dialogue;

        GameObject Dialogue_obj = Resources.Load<GameObject>("Prefabs/DialogueFrame");
        Dialogue = Instantiate(Dialogue_obj);
        Dialogue.name = "Dialogue";
        Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);

        
        Vector3 posOffsetDia = new Vector3(0, -350, 0);
        Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + posOffsetDia;
        
        if(Global.Events[currentEvent].Instructs[progCot].para1=="0")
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
        
        Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        Dialogue.AddComponent<Button>();
        
        // Dispatches on the op at click time. Op 1 jumps to para[0], op 2 replaces the frame with
        // choice buttons, op 3 applies deltas and then jumps, and op 5 ends. updateData must run
        // while progCot still points at the op 3 instruction. This listener lasts only until
        // setSelection destroys the frame; later frames get the listener built in updateDialogue.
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
        
        GameObject Me_obj = Resources.Load<GameObject>("Prefabs/Figures/"+Global.FigureFilename[0]);
        Me = Instantiate(Me_obj);
        Me.name = "Me";
        Me.transform.SetParent(GameObject.Find("Figures").transform);
        Me.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
        Vector3 posOffsetMe = new Vector3(450, -300, 0);
        Me.transform.position = GameObject.Find("Figures").transform.position + posOffsetMe;
        
        // The left portrait is the event's FiguresConcern[1], so every event needs at least two
        // concerned figures or this index throws.
        GameObject NPC_obj = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.Events[currentEvent].FiguresConcern[1]]);
        NPC = new List<GameObject>();
        GameObject NPC_tmp = Instantiate(NPC_obj);
        NPC_tmp.name = Global.FigureName[Global.Events[currentEvent].FiguresConcern[1]];
        NPC_tmp.transform.SetParent(GameObject.Find("Figures").transform);
        NPC_tmp.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
        Vector3 posOffsetNPC = new Vector3(-450, -300, 0);
        NPC_tmp.transform.position = GameObject.Find("Figures").transform.position + posOffsetNPC;
        NPC.Add(NPC_tmp);

    }
	

	/// <summary>
	/// Shows Instructs[progCot] of the current event. In the Dialogue stage it edits the existing
	/// frame and may swap the left portrait. After a choice (Select stage) the old frame is gone,
	/// so it destroys the buttons and builds a new frame and listener. Either way it leaves Stage
	/// at Dialogue.
	/// </summary>
	private void updateDialogue()
    {
        if(Stage == STAGE.Dialogue)
        {
            // 没有立绘或者是已经进入场景的立绘 无需变化 加载NPC的图片
            if(Global.Events[currentEvent].Instructs[progCot].para1!="0" && Global.Events[currentEvent].Instructs[progCot].para1!="何家欢" && Global.Events[currentEvent].Instructs[progCot].para1!=NPC[0].name)
            {
                // The left portrait is replaced only when the speaker is not "0", not the fixed
                // name in the condition, and not the current portrait's name; portraits are named
                // after their speaker so this comparison holds on later lines.
                Destroy(NPC[0]);
                NPC.Clear();
                GameObject NPC_obj = Resources.Load<GameObject>("Prefabs/Figures/" + Global.FigureFilename[Global.FigureName2Id[Global.Events[currentEvent].Instructs[progCot].para1]]);
                NPC = new List<GameObject>();
                GameObject NPC_tmp = Instantiate(NPC_obj);
                NPC_tmp.name = Global.Events[currentEvent].Instructs[progCot].para1;
                NPC_tmp.transform.SetParent(GameObject.Find("Figures").transform);
                NPC_tmp.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
                Vector3 posOffsetNPC = new Vector3(-450, -300, 0);
                NPC_tmp.transform.position = GameObject.Find("Figures").transform.position + posOffsetNPC;
                NPC.Add(NPC_tmp);
            }
            // 修改文本
            if(Global.Events[currentEvent].Instructs[progCot].para1=="0")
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
            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
        }
        else if(Stage == STAGE.Select)
        {
            // Reached right after a choice button's click, so these are the buttons of the choice
            // just made.
            foreach(GameObject btn in SelectButton)
            {
                Destroy(btn);
            }
            SelectButton.Clear();

            GameObject Dialogue_obj = Resources.Load<GameObject>("Prefabs/DialogueFrame");
            Dialogue = Instantiate(Dialogue_obj);
            Dialogue.name = "Dialogue";
            Dialogue.transform.SetParent(GameObject.Find("DialogueSections").transform);

            
            Vector3 posOffsetDia = new Vector3(0, -350, 0);
            Dialogue.transform.position = GameObject.Find("DialogueSections").transform.position + posOffsetDia;
            
            if(Global.Events[currentEvent].Instructs[progCot].para1=="0")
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

            Dialogue.transform.Find("DialogText").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[progCot].text;
            Dialogue.AddComponent<Button>();
        
            // Same dispatch as TriggerEvent's listener, plus ops 6, 7 and 8, which jump to para[0]
            // like op 1.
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

        // Set last, so a Select-stage call has already rebuilt the frame before the stage flips
        // back.
        Stage = STAGE.Dialogue;
    }

    /// <summary>
    /// Replaces the frame with one button per visible option of the op 2 instruction at progCot.
    /// progCot stays on that instruction until a button is clicked, and the click handler relies on
    /// this to find the chosen option.
    /// </summary>
    private void setSelection()
    {
        Destroy(Dialogue);
        SelectButton = new List<GameObject>();
        int selectionNum = Global.Events[currentEvent].Instructs[progCot].para[0];
        GameObject SelectButton_obj = Resources.Load<GameObject>("Prefabs/Choose");
        for(int i=0;i<selectionNum;i++)
        {
            // nextPara is the instruction number of an option line, whose para[0] is the jump
            // target and para[1] the condition flag.
            int nextPara = Global.Events[currentEvent].Instructs[progCot].para[1+i];
            // 对于需要判定条件的
            if(Global.Events[currentEvent].Instructs[nextPara].para[1]==1)
            {
                // Conditioned options hold inclusive min/max pairs after the flag, with slot k
                // using thrEvent[2k+2] and thrEvent[2k+3]: self satisfaction is slot 0 ([2],[3])
                // and family evaluation slot 1 ([4],[5]). For example, self satisfaction 40 passes
                // with the pair 30 and 50 and fails with 45 and 50.
                bool can = true;
                List<int> thrEvent = Global.Events[currentEvent].Instructs[nextPara].para;

                int FigNum = Global.Events[currentEvent].FigNum;
                int DataConcernNum = Global.Events[currentEvent].DataConcernNum;
                List<int> locDat = Global.Events[currentEvent].localData;

                // 0 自我满足 1 家庭评价 2---FigNum 4--? 5--? ...
                if(thrEvent[2]>Global.selfGratification || Global.selfGratification>thrEvent[3])
                {
                    can = false;
                }
                else if(thrEvent[4]>Global.familyEvaluation || Global.familyEvaluation>thrEvent[5])
                {
                    can = false;
                }
                // Figure slots begin at 2 and line up with FiguresConcern[j-1]. For example, FigNum
                // 3 checks slots 2 and 3 against FiguresConcern[1] and FiguresConcern[2].
                for(int j=2;j<2+FigNum-1;j++)
                {
                    if(thrEvent[j*2+2]>Global.Figures[Global.Events[currentEvent].FiguresConcern[j-1]].appreciation || Global.Figures[Global.Events[currentEvent].FiguresConcern[j-1]].appreciation>thrEvent[j*2+3])
                    {
                        can = false;
                    }
                }

                // Data slots follow the figure slots and are compared with localData at the same
                // slot index, so localData is read in the full slot order, with the main stats and
                // figure slots included.
                for(int j=2+FigNum-1;j<2+FigNum-1+DataConcernNum;j++)
                {
                    if(thrEvent[j*2+2]>locDat[j] || locDat[j]>thrEvent[j*2+3])
                    {
                        can = false;
                    }
                }
                
                // A failed option gets no button, so hidden options leave gaps in the button names
                // but not in the layout.
                if(can==false)
                {
                    continue;
                }
            }


            GameObject button = Instantiate(SelectButton_obj);
            button.name = "Btn" + i.ToString();
            button.transform.SetParent(GameObject.Find("DialogueSections").transform);
            button.transform.localScale = new Vector3(1f,1f,1f);
            // A per-iteration copy of i is captured, because all closures over a for-loop variable
            // share the one variable and would see its final value.
            int currentId = i;
            button.GetComponent<Button>().onClick.AddListener(() => 
            {   
                int optionId = Global.Events[currentEvent].Instructs[progCot].para[1+currentId];
                // Jumps to the option line's target, so the option line itself is never shown as a
                // dialogue line.
                progCot = Global.Events[currentEvent].Instructs[optionId].para[0];
                updateDialogue();
            });
            
            button.transform.Find("ChooseText1").GetComponent<Text>().text = Global.Events[currentEvent].Instructs[nextPara].text;
            SelectButton.Add(button);
        }
        for(int i=0;i<SelectButton.Count;i++)
        {
            // Buttons are stacked 170 units apart from top to bottom around the anchor: with 3
            // buttons y is 255, 85 and -85, and with 2 it is 170 and 0.
            Vector3 posOffsetSel = new Vector3(0, (1f*SelectButton.Count/2-i)*170f, 0);
            SelectButton[i].transform.position = GameObject.Find("DialogueSections").transform.position + posOffsetSel;
        }

        Stage = STAGE.Select;
    }

    /// <summary>
    /// Adds the op 3 deltas at progCot to the global stats and mirrors the two main values on their
    /// sliders and labels. Figure deltas start at para[3] for FiguresConcern[1], and
    /// FiguresConcern[0] gets none. Data slots in para are not applied, and no clamping is done.
    /// </summary>
    private void updateData()
    {
        Global.selfGratification += Global.Events[currentEvent].Instructs[progCot].para[1];
        GameObject.Find("SelfGratification/Slider").GetComponent<Slider>().value = Global.selfGratification;
        GameObject.Find("SelfGratification/SelfValue").GetComponent<Text>().text = Global.selfGratification.ToString();
        Global.familyEvaluation += Global.Events[currentEvent].Instructs[progCot].para[2];
        GameObject.Find("FamilyEvaluation/Slider").GetComponent<Slider>().value = Global.familyEvaluation;
        GameObject.Find("FamilyEvaluation/FamilyValue").GetComponent<Text>().text = Global.familyEvaluation.ToString();

        for(int i=1;i<Global.Events[currentEvent].FigNum;i++)
        {
            int figId = Global.Events[currentEvent].FiguresConcern[i];
            Global.Figures[figId].appreciation += Global.Events[currentEvent].Instructs[progCot].para[i+2];
        }
    }

    /// <summary>
    /// Chooses the follow-up event from the op 5 instruction at progCot, updates which scene lists
    /// hold the figures, tears down the dialogue and rebuilds the scene view.
    /// </summary>
    private void DialogueEnd() // 该场景下其他交互也只能终结于此了
    {
        // 确定下一个剧情
        int j = Global.Events[currentEvent].Instructs[progCot].para[0]-1;
		
        // para[0] is 1-based, so 0 gives j = -1 and skips straight to teardown; para[0] = 2
        // selects EventsConcern[1] and EventsConcernsCondition[1].
        if(j>=0)
        {
            // Both main stats must be strictly above slots 0 and 1, while each figure i from 1
            // needs appreciation of at least slot 1+i. A single failure cancels the follow-up, and
            // the loop keeps going only to log each failing figure.
            bool can=true;

            // 自我满足主线
            if(Global.selfGratification<=Global.Events[currentEvent].EventsConcernsCondition[j][0] || Global.familyEvaluation<=Global.Events[currentEvent].EventsConcernsCondition[j][1])
            {
                Debug.Log("diefirst!");
                can=false;
            }
            for(int i=1;i<Global.Events[currentEvent].FigNum;i++)
            {
                int figId = Global.Events[currentEvent].FiguresConcern[i];
                if(Global.Figures[figId].appreciation<Global.Events[currentEvent].EventsConcernsCondition[j][1+i])
                {
                    Debug.Log("diesecond!"+i.ToString());
                    can=false;
                }
            }

            // 处理历史 场景变换 下一个事件推送
            if(can==true)
            {
                // The follow-up name must be a key of Global.ScenarioName2Id.
                int eventId2 = Global.ScenarioName2Id[Global.Events[currentEvent].EventsConcern[j]];
                
                int figId1 = Global.Events[currentEvent].FiguresConcern[1];
                int figId2 = Global.Events[eventId2].FiguresConcern[1];

                // Compares the lead figure (FiguresConcern[1]) of this event with that of the
                // follow-up to decide who receives the new event.
                if(figId1==figId2)
                {
                    // The append comes before the lookup below, so if the figure's events were all
                    // used up, currentEventId now indexes the one just added and the figure moves
                    // from scene 3 to that event's scene.
                    Global.Figures[figId1].Events.Add(eventId2);

                    Global.FigIdListOfScenes[3].Remove(figId1);
                    int curId1 = Global.Figures[figId1].currentEventId;
                    int curEvent1 = Global.Figures[figId1].Events[curId1];
                    int sceneId1 = Global.SceneName2Id[Global.Events[curEvent1].SceneName];
                    Global.FigIdListOfScenes[sceneId1].Add(figId1);
                }
                else
                {
                    // 增加事件
                    Global.Figures[figId2].Events.Add(eventId2);
                    
                    int curId1 = Global.Figures[figId1].currentEventId;
                    // The current figure leaves scene 3 only if it still has a pending event;
                    // otherwise it stays listed there.
                    if(curId1<Global.Figures[figId1].Events.Count)
                    {
                        Global.FigIdListOfScenes[3].Remove(figId1);
                        int curEvent1 = Global.Figures[figId1].Events[curId1];
                        int sceneId1 = Global.SceneName2Id[Global.Events[curEvent1].SceneName];
                        Global.FigIdListOfScenes[sceneId1].Add(figId1);
                    }

                    // 去除场景并推送
                    for(int i=1;i<=6;i++)
                    {
                        // Scenes 1 to 6 are searched so that the follow-up's figure ends up listed
                        // in the scene of its current event; Remove drops one occurrence per list.
                        if(Global.FigIdListOfScenes[i].Exists((f) => f==figId2))
                        {
                            Global.FigIdListOfScenes[i].Remove(figId2);
                        }
                    }
                    
                    // If figId2 already had unused events, currentEventId points at an earlier one
                    // rather than the event just added, and that earlier event picks the scene.
                    int curId2 = Global.Figures[figId2].currentEventId;
                    int curEvent2 = Global.Figures[figId2].Events[curId2];
                    int sceneId2 = Global.SceneName2Id[Global.Events[curEvent2].SceneName];
                    Global.FigIdListOfScenes[sceneId2].Add(figId2);
                }
            }
        }


        // Teardown runs whether or not a follow-up was pushed; Layout then rebuilds scene 3 from
        // the updated list, so a figure moved away no longer appears.
        Destroy(Dialogue);
        Destroy(Me);
        foreach(GameObject obj in NPC)
		{
			Destroy(obj);
		}
		NPC.Clear();
        Stage = STAGE.Scene;
        foreach(GameObject obj in arrowList)
        {
            obj.SetActive(true);
        }
        Layout();
    }
	
// Start is called before the first frame update
    void Start()
    {
        // The static flag makes this branch run once per run of the app: it initializes Global
        // data, parses the guide, hides ArrowU and shows a doorbell sign whose click starts the
        // guide.
        if(firstLoad==true)
        {
            Global.initializeFigures();
            Global.initializeEvents();
            firstLoad = false;
            LoadDirection();
            arrowU = GameObject.Find("ArrowU");
            arrowU.SetActive(false);

            GameObject DoorBell_obj = Resources.Load<GameObject>("Prefabs/Sign1");
            DoorBell = Instantiate(DoorBell_obj);
            DoorBell.name = "DoorBell";
            DoorBell.transform.SetParent(GameObject.Find("Signs").transform);

            Vector3 posOffsetSign = new Vector3(-55, 155, 0);
            DoorBell.transform.position = GameObject.Find("Signs").transform.position + posOffsetSign;
            DoorBell.transform.localScale = new Vector3(1f,1f,1f);
            DoorBell.AddComponent<Button>();
            DoorBell.GetComponent<Button>().onClick.AddListener(() => 
            {
                Destroy(DoorBell);
                TriggerDirectionEvent();
            });
        }
        else
        {
            // Later loads build the scene view only when ProcessManager.firstLoad is false;
            // arrowList and FiguresInScene are created only in this branch, before Layout adds to
            // FiguresInScene.
            if(ProcessManager.firstLoad == false)
            {
                GameObject arrows = GameObject.Find("Arrows");
                arrowList = new List<GameObject>();
                foreach(Transform child in arrows.transform)
                {
                    arrowList.Add(child.gameObject);
                }
                
                FiguresInScene = new List<GameObject>();

                Layout();
                
                Stage = STAGE.Scene;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
