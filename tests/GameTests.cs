/*
 * Plays the game through Player.Run and GameObject.Find, the same way a person at the console
 * would, and checks both the printed objects and the static state in Global and ProcessManager.
 * The constructor resets that state and loads the menu, so each test starts a new game. Click,
 * PlayThrough and ReceiveGuests chain commands: Click refuses paths that are not clickable,
 * PlayThrough answers dialogues and choices until an event closes, and ReceiveGuests rings until
 * the door bell is gone. The facts cover the sample scene, the loaded story data, both menus, the
 * bedroom guide, the album, the entrance draw and a whole play. The theories repeat the event
 * checks once per room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep a play in static state, as they do across scenes, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The order matters. EachRoom feeds the theories from it, and the whole-play test compares
    /// against it.
    /// </summary>
    private static readonly string[] Rooms = { "Scene01_玄关", "Scene02_客厅", "Scene03_主角卧室", "Scene04_父母卧室", "Scene05_厨房", "Scene06_露台" };
    public static IEnumerable<object[]> EachRoom => Rooms.Select(r => new object[] { r });

    /// <summary>
    /// A new game for each test, started in the menu as the player starts it.
    /// </summary>
    public GameTests()
    {
        // Objects kept across scenes by an earlier test are removed, so the menu's in-game canvas
        // is made only once per test.
        foreach (GameObject kept in SceneManager.GetSceneByName("DontDestroyOnLoad").GetRootGameObjects())
        {
            UnityEngine.Object.Destroy(kept);
        }
        DontDestroyMenu.isHave = false;
        // These are two separate static flags, one per script type, and both must be reset.
        ProcessManager.firstLoad = ProcessManager_3.firstLoad = true;
        Global.FigIdListOfScenes.Clear();
        // 10 matches the starting value of each score slider made by Score.
        Global.selfGratification = Global.familyEvaluation = 10;
        Player.Run("load Menu");
    }

    private static GameObject Find(string path) => GameObject.Find(path);
    private static string Shown(string path) => Find(path).GetComponent<Text>().text;
    private static string ShownTmp(string path) => Find(path).GetComponent<TextMeshProUGUI>().text;
    private static float Slider(string path) => Find(path).GetComponent<Slider>().value;
    private static int Id(string name) => Global.FigureName2Id[name];
    /// <summary>
    /// Maps an event name to its id, then to that event's scene name, then to the room id, giving
    /// the key of FigIdListOfScenes where that event's relatives are placed.
    /// </summary>
    private static int RoomOf(string eventName) => Global.SceneName2Id[Global.Events[Global.ScenarioName2Id[eventName]].SceneName];

    /// <summary>
    /// The assertion comes first because Run only prints a help line for a path it cannot click, so
    /// a missing button would otherwise go unnoticed.
    /// </summary>
    private static void Click(params string[] paths)
    {
        foreach (string path in paths)
        {
            Assert.True(Find(path)?.GetComponent<Button>() != null, "nothing to click at " + path);
            Player.Run("click " + path);
        }
    }

    /// <summary>
    /// The handler is removed afterwards, so handlers from earlier tests do not pile up on the
    /// static event.
    /// </summary>
    private static bool Quits(Action act)
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        act();
        Application.quitting -= onQuit;
        return quit;
    }

    /// <summary>
    /// Menu, the bedroom's guide, then the entrance, whose first visit draws the play.
    /// </summary>
    private static void ToEntrance()
    {
        // The door bell opens the bedroom guide, three dialogue clicks close it, and only then is
        // ArrowU active.
        Click("StartBtn", "DoorBell", "Dialogue", "Dialogue", "Dialogue", "ArrowU");
    }

    /// <summary>
    /// Rings each guest in and clicks through the greeting; each ringer has arrived after it.
    /// Gives the first line of each greeting.
    /// </summary>
    private static List<string> ReceiveGuests()
    {
        List<string> greetings = new List<string>();
        // The guest is read at CallDoorIdx before ringing, so the arrival check is made on the
        // guest this ring was for. The greeting is read at once, before any dialogue click moves
        // past it.
        while (Find("DoorBell") != null)
        {
            ProcessManager.CallDoorInfo guest = ProcessManager.FigOfThisPlay[ProcessManager.CallDoorIdx];
            Click("DoorBell");
            greetings.Add(Shown("DialogText"));
            PlayThrough();
            Assert.True(guest.arrived);
        }
        return greetings;
    }

    /// <summary>
    /// Clicks the open event through to its end, taking at each choice the last option offered.
    /// Gives, for each choice, whether its second, conditional option was offered.
    /// </summary>
    private static List<bool> PlayThrough()
    {
        List<bool> conditionalOffered = new List<bool>();
        // The loop ends once neither a dialogue nor a first choice button is active. Btn1 exists
        // only when the conditional second option was offered, so taking it when present always
        // picks the last option shown.
        while (Find("Dialogue") != null || Find("Btn0") != null)
        {
            if (Find("Btn0") == null)
            {
                Click("Dialogue");
                continue;
            }
            bool offered = Find("Btn1") != null;
            conditionalOffered.Add(offered);
            Click(offered ? "Btn1" : "Btn0");
        }
        return conditionalOffered;
    }

    /// <summary>
    /// The relative's id is removed from every room's list first, so afterwards it is in exactly
    /// one list.
    /// </summary>
    private static void MoveTo(string name, string room)
    {
        foreach (List<int> list in Global.FigIdListOfScenes.Values)
        {
            list.Remove(Id(name));
        }
        Global.FigIdListOfScenes[Global.SceneName2Id[room]].Add(Id(name));
    }

    [Fact]
    public void SampleFieldsTakeOnlyWhatTheirValidatorsAllow()
    {
        // A letter is dropped by both validators. A complete phone number takes no more digits.
        Player.Run("load TMP_Sample");
        Player.Run("type DigitField 4a2");
        Assert.Equal("42", ShownTmp("DigitField"));
        Player.Run("type PhoneField 555a1234567");
        Assert.Equal("(555) 123-4567", ShownTmp("PhoneField"));
        Player.Run("type PhoneField 8");
        Assert.Equal("(555) 123-4567", ShownTmp("PhoneField"));
    }

    [Fact]
    public void SampleButtonShowsBothSelectionsOrAsksForOne()
    {
        Player.Run("load TMP_Sample");
        // Before any pick, the button reports an error. After the picks, the value without a
        // placeholder comes first: 1, then 2.
        Click("Button");
        Assert.Equal("Error: Please make a selection", ShownTmp("Text"));
        Player.Run("pick DropdownWithPlaceholder 2");
        Player.Run("pick DropdownWithoutPlaceholder 1");
        Click("Button");
        Assert.Equal("Selected values:\n1 - 2", ShownTmp("Text"));
    }

    [Fact]
    public void StoryLoadsWithEveryRoomRelativeAndFollowUpResolved()
    {
        // Starting the game loads the bedroom, which reads the story. Figure 0 plus twelve
        // relatives make 13 figures, matching the album's rows 1 through 12.
        Click("StartBtn");
        Assert.NotNull(Find("DoorBell"));
        Assert.Equal(13, Global.Figures.Count);
        Assert.Equal(26, Global.Events.Count);
        foreach (Global.Event e in Global.Events)
        {
            Assert.Contains(e.SceneName, Global.SceneName2Id.Keys);
            Assert.Equal(e.FigNum, e.FiguresConcern.Count);
            Assert.Equal(0, e.FiguresConcern[0]);
            Assert.All(e.EventsConcern, name => Assert.Contains(name, Global.ScenarioName2Id.Keys));
            Assert.All(e.Instructs.Skip(1), i => Assert.True(i.para1 == "0" || Global.FigureName2Id.ContainsKey(i.para1), e.EventName + " " + i.para1));
        }
    }

    [Fact]
    public void MenuButtonsSoundQuitAndStartTheGameWithItsMenu()
    {
        // Quit only raises its event, so the test can go on and check the exit button's sound.
        Click("MakerBtn");
        Assert.True(Find("MakerBtn").GetComponent<AudioSource>().isPlaying);
        Assert.True(Quits(() => Click("ExitBtn")));
        Assert.True(Find("ExitBtn").GetComponent<AudioSource>().isPlaying);
        // The AudioSource is kept before the click, because the menu's objects are destroyed when
        // the bedroom loads.
        AudioSource start = Find("StartBtn").GetComponent<AudioSource>();
        Click("StartBtn");
        Assert.True(start.isPlaying);
        Assert.Equal("Scene03_主角卧室", SceneManager.GetActiveScene().name);
        Player.Run("load Menu");
        // Starting into the sample also brings the in-game menu copy with it, kept across scenes.
        Find("Canvas").GetComponent<ButtonManager>().onClickStart("TMP_Sample");
        Assert.Equal("TMP_Sample", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Canvas_Menu(Clone)/TimeoutBG"));
        // A second start must not keep a second copy, so exactly one kept root remains.
        Player.Run("load Menu");
        Click("StartBtn");
        Assert.Equal("Scene03_主角卧室", SceneManager.GetActiveScene().name);
        Assert.Single(SceneManager.GetSceneByName("DontDestroyOnLoad").GetRootGameObjects());
    }

    [Fact]
    public void BedroomGuideShowsItsSpeakerThenOpensTheWayToTheEntrance()
    {
        // ArrowU exists but is inactive until the guide ends, and Find sees only active objects.
        Click("StartBtn");
        Assert.Null(Find("ArrowU"));
        Click("DoorBell");
        Assert.Equal("", Shown("SpeakerName"));
        Click("Dialogue");
        Assert.Equal("刘媛媛", Shown("SpeakerName"));
        Assert.Equal("母亲", Shown("RelationshipText"));
        Assert.NotNull(Find("Figures/Me"));
        Assert.NotNull(Find("Figures/刘媛媛"));
        Click("Dialogue", "Dialogue");
        Assert.Null(Find("Dialogue"));
        Assert.Null(Find("Figures/Me"));
        Assert.Null(Find("Figures/刘媛媛"));
        Click("ArrowU");
        Assert.Equal("Scene01_玄关", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InGameMenuTogglesPauseAndAlbumAndQuits()
    {
        // TimeoutBG toggles StopSetting, and ContinueBtn closes it as well.
        Click("StartBtn", "TimeoutBG");
        Assert.NotNull(Find("StopSetting"));
        Click("TimeoutBG");
        Assert.Null(Find("StopSetting"));
        Click("TimeoutBG", "ContinueBtn");
        Assert.Null(Find("StopSetting"));
        Click("AlbumIcon");
        Assert.NotNull(Find("AlbumBig"));
        Assert.NotNull(Find("Album"));
        Click("AlbumIcon");
        Assert.Null(Find("AlbumBig"));
        Assert.Null(Find("Album"));
        Click("TimeoutBG");
        // The full path picks the in-game menu's exit button.
        Assert.True(Quits(() => Click("StopSetting/Stop/ExitBtn")));
    }

    [Fact]
    public void AlbumShowsEachRelativesAppreciationAndItsChange()
    {
        // The album opened here stays open across scene loads. In the click chain below, the first
        // AlbumIcon closes it and the second reopens it, and reopening runs the refresh listeners.
        ToEntrance();
        ReceiveGuests();
        Click("AlbumIcon");
        for (int i = 1; i < 13; i++)
        {
            Assert.Equal(Global.Figures[i].appreciation, Slider("Album/" + Global.FigureName[i] + "/Slider"));
            Assert.Equal(Global.Figures[i].appreciation.ToString(), Shown("Album/" + Global.FigureName[i] + "/Count"));
        }
        MoveTo("何建平", "Scene01_玄关");
        Player.Run("load Scene01_玄关");
        Click("Sign:1", "Dialogue", "Dialogue", "Dialogue", "Btn0", "Dialogue", "AlbumIcon", "AlbumIcon");
        Assert.Equal(5, Slider("Album/何建平/Slider"));
        Assert.Equal("5", Shown("Album/何建平/Count"));
    }

    [Fact]
    public void EntranceDrawsThePlayAndPlacesEachGuestItGreets()
    {
        // The draw makes two origin events and three accidents, and places each part-one relative
        // in that event's room.
        ToEntrance();
        Assert.Equal(2, ProcessManager.OriginEventList.Count);
        Assert.Equal(3, ProcessManager.AccidentList.Count);
        Assert.Contains(Id("何建平"), Global.FigIdListOfScenes[RoomOf("橘势大好_part1")]);
        Assert.Contains(Id("刘媛媛"), Global.FigIdListOfScenes[RoomOf("婚变之后_part1")]);
        // 何建霓 is made to ring next, ahead of 何碧, so that one greeting is the plain frame.
        List<ProcessManager.CallDoorInfo> guests = ProcessManager.FigOfThisPlay;
        ProcessManager.CallDoorInfo niece = guests.Find(c => c.FigId == Id("何建霓"));
        guests.Remove(niece);
        // Inserting right after the current index makes this guest the next to ring.
        guests.Insert(ProcessManager.CallDoorIdx + 1, niece);
        List<string> greetings = ReceiveGuests();
        Assert.Contains("greetings", greetings);
        Assert.Contains("家欢，快叫人。", greetings);
        Assert.Contains("过年好！我们一家三口来拜年了。", greetings);
        // Every real guest has arrived and appears in exactly one room list.
        foreach (ProcessManager.CallDoorInfo guest in guests.Where(c => c.FigId != 0))
        {
            Assert.True(guest.arrived);
            Assert.Single(Global.FigIdListOfScenes.Values.SelectMany(list => list), id => id == guest.FigId);
        }
    }

    [Fact]
    public void AWholePlayPlaysEachEventOnceAndOffersAChoiceInEveryRoom()
    {
        // Passes over all rooms repeat while any pass found a sign, because finishing one event
        // can schedule a follow-up in a room already visited.
        ToEntrance();
        List<string> played = ReceiveGuests();
        HashSet<string> choiceRooms = new HashSet<string>();
        List<bool> conditionalOffered = new List<bool>();
        for (bool marksLeft = true; marksLeft;)
        {
            marksLeft = false;
            foreach (string room in Rooms)
            {
                Player.Run("load " + room);
                // Signs is read afresh after each event, and the loop stops once it has no
                // children.
                for (Transform sign; (sign = Find("Signs").transform.Cast<Transform>().FirstOrDefault()) != null;)
                {
                    marksLeft = true;
                    Click("Signs/" + sign.gameObject.name);
                    played.Add(Shown("DialogText"));
                    List<bool> offered = PlayThrough();
                    if (offered.Count > 0)
                    {
                        choiceRooms.Add(room);
                    }
                    conditionalOffered.AddRange(offered);
                }
            }
        }
        // Equality with the distinct list means no first line was seen twice, so no event was
        // played twice.
        Assert.Equal(played.Distinct(), played);
        // Filtering Rooms by the set gives back all six only if every room offered a choice.
        Assert.Equal(Rooms, Rooms.Where(choiceRooms.Contains));
        Assert.Contains(true, conditionalOffered);
        Assert.Contains(false, conditionalOffered);
    }

    [Theory]
    [MemberData(nameof(EachRoom))]
    public void RoomPlaysAnEventOnceAllHaveArrivedAndSchedulesItsFollowUp(string room)
    {
        // A relative placed in the room before all guests arrive is shown, but no sign appears
        // yet.
        ToEntrance();
        MoveTo("何建平", room);
        Player.Run("load " + room);
        Assert.NotNull(Find("Figures/何建平"));
        Assert.Null(Find("Sign:1"));
        Player.Run("load Scene01_玄关");
        ReceiveGuests();
        Player.Run("load " + room);
        Click("Sign:1", "Dialogue", "Dialogue", "Dialogue");
        Assert.NotNull(Find("Btn0"));
        Assert.NotNull(Find("Btn1"));
        // Option 0 raises both scores from 10 to 11 and sets the relative's appreciation to 5.
        Click("Btn0", "Dialogue");
        Assert.Equal(11, Slider("SelfGratification/Slider"));
        Assert.Equal("11", Shown("SelfGratification/SelfValue"));
        Assert.Equal(11, Slider("FamilyEvaluation/Slider"));
        Assert.Equal("11", Shown("FamilyEvaluation/FamilyValue"));
        Assert.Equal(5, Global.Figures[Id("何建平")].appreciation);
        Click("Dialogue");
        Assert.Null(Find("Dialogue"));
        // The follow-up event is scheduled for this relative, who then waits in that event's room.
        // The figure stays visible only if that room is the current one.
        Assert.Equal(Global.ScenarioName2Id["橘势大好_part2"], Global.Figures[Id("何建平")].Events.Last());
        Assert.Contains(Id("何建平"), Global.FigIdListOfScenes[RoomOf("橘势大好_part2")]);
        Assert.Equal(RoomOf("橘势大好_part2") == Global.SceneName2Id[room], Find("Figures/何建平") != null);
        Assert.All(Find("Arrows").transform.Cast<Transform>(), arrow => Assert.True(arrow.gameObject.activeInHierarchy));
    }

    [Theory]
    [MemberData(nameof(EachRoom))]
    public void ChoiceBoundsReadEachRelativesOwnSlotAndFailedEndConditionsScheduleNothing(string room)
    {
        // State is forced straight into part two with appreciations 3 and 4, both within the
        // second option's bounds, so Btn1 is offered.
        ToEntrance();
        ReceiveGuests();
        // 橘势大好_part2's second option needs 何建平 (slot 2) within 0..10 and 何天舒 (slot 3) within 4..10.
        Global.Figures[Id("何建平")].Events.Add(Global.ScenarioName2Id["橘势大好_part2"]);
        Global.Figures[Id("何建平")].currentEventId = 1;
        Global.Figures[Id("何建平")].appreciation = 3;
        Global.Figures[Id("何天舒")].appreciation = 4;
        MoveTo("何建平", room);
        Player.Run("load " + room);
        Click("Sign:1", "Dialogue", "Dialogue");
        Assert.NotNull(Find("Btn0"));
        Click("Btn1");
        // A self score of 0 before the event closes makes its end condition fail. Part three is
        // then not scheduled, and the relative stays in this room.
        Global.selfGratification = 0;
        Click("Dialogue", "Dialogue");
        Assert.DoesNotContain(Global.ScenarioName2Id["橘势大好_part3"], Global.Figures[Id("何天舒")].Events);
        Assert.Contains(Id("何建平"), Global.FigIdListOfScenes[Global.SceneName2Id[room]]);
    }
}
