/*
 * Holds the game's static state and the tables that define figures and scenarios, and parses
 * scenario text assets into Event records. initializeFigures builds one Figure per entry of the
 * parallel figure arrays. initializeEvents loads the first sce_num scenario files from Resources,
 * splits each one into whitespace-free tokens, and moves a single cursor through those tokens to
 * fill an Event and its Instructs. Both methods replace their lists, so calling either one again
 * resets that state. Figure ids used everywhere are indices into these arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Global
{
    /// <summary>
    /// Maps the six room scene names to ids 1 through 6.
    /// </summary>
    public static Dictionary<string, int> SceneName2Id = new Dictionary<string, int>() { { "Scene01_玄关", 1 }, { "Scene02_客厅", 2 }, { "Scene03_主角卧室", 3 }, { "Scene04_父母卧室", 4 }, { "Scene05_厨房", 5 }, { "Scene06_露台", 6 } };
    /// <summary>
    /// One flag per room, and all start false.
    /// </summary>
    public static bool[] SceneLoaded = new bool[6];

    public static List<int> FigIdListOfGame = new List<int>();
    public static Dictionary<int, List<int>> FigIdListOfScenes = new Dictionary<int, List<int>>();

    /// <summary>
    /// FigureFilename, FigureName, relationCall and originAppreciation are parallel arrays indexed
    /// by figure id. initializeFigures loops over FigureName.Length and indexes the others with the
    /// same value, so all of them must keep 13 entries.
    /// </summary>
    public static string[] FigureFilename = { "01_我_何家欢", "02_父亲_何建平", "03_母亲_刘媛媛", "04_堂哥_何天舒", "05_大姑_何建蓉", "06_表姐_钱昭笛",
    "07_小叔_何建安", "08_堂叔_何建仁", "09_堂婶_王丽娜", "10_堂弟_何耀祖", "11_堂姑_何建秀", "12_小姑奶奶_何碧", "13_小姑妈_何建霓"};

    public static string[] FigureName = { "何家欢", "何建平", "刘媛媛", "何天舒", "何建蓉", "钱昭笛", "何建安",
        "何建仁", "王丽娜", "何耀祖", "何建秀", "何碧", "何建霓"};

    public static string[] relationCall = { "我", "父亲", "母亲",  "堂哥", "大姑", "表姐",   "小叔",   "堂叔", "堂婶", "堂弟",
    "堂姑", "小姑奶奶","小姑妈"};

    public static int[] originAppreciation = { 0, 4, 5, 3, 2, 0, 2, 1, 0, 2, 4, 2, 3 };

    /// <summary>
    /// Inverse of FigureName. It turns names in scenario files into ids, and a name missing from it
    /// throws KeyNotFoundException during parsing.
    /// </summary>
    public static Dictionary<string, int> FigureName2Id = new Dictionary<string, int>()
    {{"何家欢",0},{"何建平", 1},{"刘媛媛",2}, {"何天舒",3}, {"何建蓉", 4}, {"钱昭笛", 5},{"何建安",6}, {"何建仁",7}, { "王丽娜", 8},{"何耀祖", 9},
            {"何建秀", 10}, {"何碧", 11}, {"何建霓", 12}};

    /// <summary>
    /// The number of ScenarioFilename entries that initializeEvents loads. It must not exceed that
    /// array's 26 entries.
    /// </summary>
    public static int sce_num = 26;
    public static int sce_follow = 2;
    /// <summary>
    /// ScenarioFilename[15] is the first entry whose name starts with E004, and
    /// ScenarioFilename[19] is the first entry named after a figure.
    /// </summary>
    public static int sce_acc = 15;
    public static int sce_grt = 19;
    public static string[] ScenarioFilename = { "橘势大好_part1","婚变之后_part1","橘势大好_part2","橘势大好_part3","橘势大好_part4", "橘势大好_part5","橘势大好_part6","婚变之后_part2",
            "婚变之后_part3","婚变之后_part4","婚变之后_part5","婚变之后_part6", "婚变之后_part7","婚变之后_part8","婚变之后_part9", "E004-思想交锋1就业_2",
            "E005-思想交锋2催婚_1","E006-思想交锋3月亮更圆_1","E007-思想交锋4女性困境", "何碧", "何建安", "何建仁", "何建蓉", "何建秀", "何天舒", "钱昭笛"};
    /// <summary>
    /// Built by initializeEvents. It maps a scenario filename to its index in Events.
    /// </summary>
    public static Dictionary<string, int> ScenarioName2Id;
    /// <summary>
    /// A single shared generator serves every random room and figure pick during parsing.
    /// </summary>
    private static System.Random random = new System.Random();
    public static int actionPoint;
    public static int selfGratification = 10;
    public static int familyEvaluation = 10;

    public static string CurrentScene;
    public static List<Figure> Figures;
    public static List<Event> Events;

    public static Dictionary<string, List<int>> EventInScene;
    public static Dictionary<string, Queue<int>> EventQueue;

    /// <summary>
    /// A class, so each entry in Figures is a shared reference. Changing appreciation through the
    /// list updates it in place for every reader, such as AlbumButtonManager.
    /// </summary>
    public class Figure
    {
        public string name;
        public string filename;
        public int appreciation;
        public List<int> Events;
        public int currentEventId;
        public int currentScene;
    }

    /// <summary>
    /// A struct, so reading Events[i] returns a copy and a changed field must be written back. Its
    /// List fields still point to the same lists in every copy.
    /// </summary>
    public struct Event
    {
        public string EventName;
        public int EventType;
        public string SceneName;
        public List<Instruct> Instructs;
        public int FigNum;
        public List<int> FiguresConcern;
        public int DataConcernNum;
        public List<int> localData;
        public int EventsConcernNum;
        public List<string> EventsConcern;
        /// <summary>
        /// One condition vector per EventsConcern entry, in the same order, and each vector has as
        /// many values as localData.
        /// </summary>
        public List<List<int>> EventsConcernsCondition;
    }

    public struct Instruct
    {
        public string text;
        public int op;
        public string para1;
        /// <summary>
        /// The layout depends on op and is set in initializeEvents.
        /// </summary>
        public List<int> para;
    }

    /// <summary>
    /// Rebuilds all 13 figures from the parallel arrays, discarding any earlier appreciation.
    /// </summary>
    public static void initializeFigures()
    {
        Figures = new List<Figure>();
        for (int i = 0; i < FigureName.Length; i++)
        {
            Figure newFig = new Figure();
            newFig.name = FigureName[i];
            newFig.filename = FigureFilename[i];
            newFig.appreciation = originAppreciation[i];
            newFig.currentEventId = 0;
            newFig.Events = new List<int>();
            // -1 lies outside SceneName2Id's range of 1 to 6, so it marks a figure that has no
            // room yet.
            newFig.currentScene = -1;
            Figures.Add(newFig);
        }
    }

    /// <summary>
    /// Tokens are read in a fixed order: type, room candidates, figures, DataConcernNum and the
    /// local data values, then the event links (type 0 only), the instruction count and the
    /// instructions. Any token that is missing or not a number throws.
    /// </summary>
    public static void initializeEvents()
    {
        // Add throws on a duplicate filename, so every name in ScenarioFilename must be unique.
        ScenarioName2Id = new Dictionary<string, int>();
        Events = new List<Event>();
        for (int i = 0; i < sce_num; i++)
        {
            ScenarioName2Id.Add(ScenarioFilename[i], i);
            Event newEvent = new Event();
            newEvent.EventName = ScenarioFilename[i];
            Debug.Log("Scenario/" + ScenarioFilename[i] + ".txt");
            // Resources.Load takes the path without the .txt extension that the log line shows.
            TextAsset textAsset = Resources.Load<TextAsset>("Scenario/" + ScenarioFilename[i]);
            // Split() with no arguments splits on all whitespace, including newlines, and each run
            // of whitespace leaves empty strings that the next loop drops. For example, "1  2\n"
            // becomes "1", "", "2", "". Text tokens therefore cannot contain spaces.
            string[] words = textAsset.text.Split();
            List<string> validwords = new List<string>();
            foreach (string word in words)
            {
                if (word != "")
                {
                    validwords.Add(word);
                }
            }
            foreach (string s in words)
            {
                Debug.Log(s);
            }
            // The shared cursor. Every branch below must advance it by exactly the number of
            // tokens it reads.
            int ind = 0;
            newEvent.EventType = int.Parse(validwords[ind++]);
            int sceCount = int.Parse(validwords[ind++]);
            // Picks one of sceCount candidate rooms; all candidates are still consumed so the
            // cursor stays aligned. sceCount of 0 throws DivideByZeroException. One shared Random
            // serves every pick, so picks made in quick succession do not repeat a seed.
            int selSceIdx = random.Next() % sceCount;
            for (int i2 = 0; i2 < sceCount; i2++)
            {
                string sce = validwords[ind++];
                if (i2 == selSceIdx)
                    newEvent.SceneName = sce;
            }
            newEvent.FigNum = int.Parse(validwords[ind++]);
            newEvent.FiguresConcern = new List<int>();
            // Type 0 lists fixed figure names. Type 1 gives each figure slot a count tp followed
            // by tp names, keeps one of them at random, and still consumes all tp names. A tp of 0
            // throws.
            if (newEvent.EventType == 0)
            {
                for (int i2 = 0; i2 < newEvent.FigNum; i2++)
                {
                    string fig = validwords[ind++];
                    Debug.Log(fig);
                    newEvent.FiguresConcern.Add(FigureName2Id[fig]);
                }
            }
            else if (newEvent.EventType == 1)
            {
                for (int i2 = 0; i2 < newEvent.FigNum; i2++)
                {
                    int tp = int.Parse(validwords[ind++]);
                    int selFigIdx = random.Next() % tp;
                    for (int i3 = 0; i3 < tp; i3++)
                    {
                        string fig = validwords[ind++];
                        if (i3 == selFigIdx)
                            newEvent.FiguresConcern.Add(FigureName2Id[fig]);
                    }
                }
            }

            // The length of localData works out to FigNum + 1 + DataConcernNum. For example,
            // FigNum 3 and DataConcernNum 2 give 2 + 2 + 2 = 6 values.
            newEvent.DataConcernNum = int.Parse(validwords[ind++]);
            newEvent.localData = new List<int>();
            for (int i2 = 0; i2 < 2 + (newEvent.FigNum - 1) + newEvent.DataConcernNum; i2++)
            {
                newEvent.localData.Add(int.Parse(validwords[ind++]));
            }
            newEvent.EventsConcern = new List<string>();
            // Only type 0 events carry links to other events. For type 1, EventsConcernNum stays 0
            // and EventsConcernsCondition stays null.
            if (newEvent.EventType == 0)
            {
                newEvent.EventsConcernNum = int.Parse(validwords[ind++]);
                newEvent.EventsConcernsCondition = new List<List<int>>();
                for (int i2 = 0; i2 < newEvent.EventsConcernNum; i2++)
                {
                    newEvent.EventsConcern.Add(validwords[ind++]);
                    List<int> tmp = new List<int>();
                    for (int i3 = 0; i3 < 2 + (newEvent.FigNum - 1) + newEvent.DataConcernNum; i3++)
                    {
                        tmp.Add(int.Parse(validwords[ind++]));
                    }
                    newEvent.EventsConcernsCondition.Add(tmp);
                }
            }
            newEvent.Instructs = new List<Instruct>();
            // An empty placeholder at index 0 makes instruction numbers 1 to InstructsNum equal to
            // their list indices.
            newEvent.Instructs.Add(new Instruct());
            int InstructsNum = int.Parse(validwords[ind++]);
            for (int i1 = 1; i1 <= InstructsNum; i1++)
            {
                Debug.Log(newEvent.EventName + i1.ToString());
                // Skips one token in front of each op.
                ind++;
                Instruct newInstruct = new Instruct();
                Debug.Log(validwords[ind]);
                newInstruct.op = int.Parse(validwords[ind++]);
                newInstruct.para = new List<int>();
                // Ops 1, 5, 6, 7 and 8 read a speaker, a text and one integer. Op 2 reads a count
                // n and then n integers. Op 3 reads one integer and then one vector the length of
                // localData.
                if (newInstruct.op == 1)
                {
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                }
                else if (newInstruct.op == 2)
                {
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                    for (int i2 = 0; i2 < newInstruct.para[0]; i2++)
                    {
                        newInstruct.para.Add(int.Parse(validwords[ind++]));
                    }
                }
                else if (newInstruct.op == 3)
                {
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                    for (int i2 = 0; i2 < 2 + (newEvent.FigNum - 1) + newEvent.DataConcernNum; i2++)
                    {
                        newInstruct.para.Add(int.Parse(validwords[ind++]));
                    }
                }
                else if (newInstruct.op == 4)
                {
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                    // When the flag is 1, op 4 reads two vectors the length of localData. For
                    // example, FigNum 2 and DataConcernNum 1 give 2 × 4 = 8 integers.
                    if (newInstruct.para[1] == 1)
                    {
                        for (int i2 = 0; i2 < 2 * (2 + (newEvent.FigNum - 1) + newEvent.DataConcernNum); i2++)
                        {
                            newInstruct.para.Add(int.Parse(validwords[ind++]));
                        }
                    }
                }
                else if (newInstruct.op == 5)
                {
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                }
                else if (newInstruct.op == 6)
                {
                    // Ops 6, 7 and 8 share op 1's layout and are stored as op 1, so later code
                    // never sees those three values.
                    newInstruct.op = 1;
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                }
                else if (newInstruct.op == 7)
                {
                    newInstruct.op = 1;
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                }
                else if (newInstruct.op == 8)
                {
                    newInstruct.op = 1;
                    newInstruct.para1 = validwords[ind++];
                    newInstruct.text = validwords[ind++];
                    newInstruct.para.Add(int.Parse(validwords[ind++]));
                }
                // In type 1 events, para1 holds a 1-based figure slot, and it is replaced with
                // that figure's name. For example, "2" becomes FigureName[FiguresConcern[1]]. A
                // para1 of "0" and op 4 are left unchanged.
                if (newEvent.EventType == 1)
                {
                    if (newInstruct.op != 4 && newInstruct.para1 != "0")
                    {
                        Debug.Log(newInstruct.para1);
                        int tp = int.Parse(newInstruct.para1);
                        newInstruct.para1 = FigureName[newEvent.FiguresConcern[tp - 1]];
                    }
                }
                Debug.Log(newEvent.EventName + newInstruct.text);
                newEvent.Instructs.Add(newInstruct);
            }
            // Events and ScenarioName2Id are filled in the same order, so a scenario's id is its
            // index in Events.
            Events.Add(newEvent);
        }
    }
}
