// Playing a level, winning and hints, with the ads and the leaderboard they show, from the host
// as a player; every shipped level won by following its own hint; and the rules they rest on: move distances,
// the win check, level parsing, snapping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests
{
    const string Enter = "wait 5\nclick btn-toInMain\nwait 5\n";
    const string Right = "drag 340 500 700 500", Left = "drag 700 500 340 500", Up = "drag 540 200 540 560", Down = "drag 540 560 540 200";

    static string Shown(string output, int n)
    {
        string[] shows = output.Split(new[] { "> show" }, StringSplitOptions.None);
        return shows[n];
    }

    [Fact]
    public void PlayLevel_OpensMovesBlocksByTypeTurnsAndSnaps()
    {
        string o = HostSession.Play("wait 5\nclick btn-toInMain\nwait 0.5\nshow\nwait 4.5\nshow\n"
            + "move 1_3 2_3\nmove 2_3 3_2\nwait 1\nshow\n"          // a no-move block can't be picked; a swap off row and column is refused
            + "move 3_2 3_1\nwait 1\nshow\n"                        // can-move: one step into the empty cell
            + "drag 540 500 790 500\nshow\nwait 1\nshow\n"         // a 62 degree turn: perspective, see-through, snaps on to the side face
            + "drag 790 500 540 500\nwait 1\nshow\n"               // back: snaps to the front again
            + "move 2_2 2_3\nwait 4\nshow\n", HostSession.Prefs("CURRENTLEVEL", 10)); // swap in its column: the front matches the target
        Assert.Contains("camera perspective", Shown(o, 1));
        Assert.Contains("camera orthographic", Shown(o, 2));
        Assert.Contains("   2 | 0:N 1:S 2:C\n   1 | 2:N 0:N .\n", Shown(o, 3).Replace("\r", ""));
        string moved = "   3 | 4:N 3:S 4:N\n   2 | 0:N 1:S .\n   1 | 2:N 0:N 2:C\n";
        Assert.Contains(moved, Shown(o, 4).Replace("\r", ""));
        Assert.Contains("camera perspective", Shown(o, 5));
        Assert.Contains("see-through", Shown(o, 5));
        Assert.Contains("camera orthographic", Shown(o, 6));
        Assert.DoesNotContain("see-through", Shown(o, 6));
        Assert.DoesNotContain(moved, Shown(o, 6).Replace("\r", ""));
        Assert.Contains(moved, Shown(o, 7).Replace("\r", ""));
        Assert.Contains("完成关卡10", o);
        // The timer ran: the win panel shows the seconds played.
        Assert.Matches("WinPanel/lb-time \"00:(0[1-9]|[1-5][0-9])\"", Shown(o, 8));
    }

    [Fact]
    public void Win_KeepsTheRecordUnlocksTheNextPageAndReports()
    {
        string prefs = HostSession.Prefs("CURRENTLEVEL", 12, "TIMELEVEL12", 100);
        string o = HostSession.Play(Enter + Down + "\nwait 1\nmove 2_2 3_2\nwait 4\nshow\n"
            + "click btn-Again\nwait 8\n" + Down + "\nwait 1\nmove 2_2 3_2\nwait 4\nshow\n"
            + "click btn-Share\nclick btn-Next\nwait 5\nshow\nclick btn-menu\nwait 2\nclick Rank\n", prefs, "--platform", "IPhonePlayer");
        Assert.Matches("lb-time \"00:0[1-9]\" \\[yellow\\]", Shown(o, 1));        // beat the stored 01:40
        Assert.Contains("[ios] store review requested", HostSession.After(o, "wait 4"));
        Assert.True(o.IndexOf("完成关卡12") < o.IndexOf("[ios] store review requested"));
        Assert.Contains("[gamecenter] score 2 reported to OpenLevel", o);
        Assert.Contains("[gamecenter] leaderboard: OpenLevel 2", HostSession.After(o, "click Rank"));
        Assert.Matches("lb-time \"00:[0-9][0-9]\" \\[red\\]", Shown(o, 2));      // again, slower than the new record
        Assert.Contains("[ios] share sheet: I have unlocked 2 levels", HostSession.After(o, "click btn-Share"));
        Assert.Contains("hint step 1/2: R 1", Shown(o, 3));                      // next: level 13, its own hint
        string saved = File.ReadAllText(prefs);
        Assert.Contains("LEVEL13\t1", saved);
        Assert.Contains("PAGE2\t1", saved);
        Assert.Matches("TIMELEVEL12\t[1-9]\n", saved);
    }

    [Fact]
    public void Win_LastLevelShowsAdsReportsTotalTimeAndLeadsHome()
    {
        List<object> keys = new List<object> { "CURRENTLEVEL", 15, "TIMELEVEL3", 20 };
        for (int i = 1; i <= 15; i++) keys.AddRange(new object[] { "LEVEL" + i, 1 });
        string prefs = HostSession.Prefs(keys.ToArray());
        string o = HostSession.Play(Enter + Left + "\nwait 1\n" + Up + "\n" + string.Concat(Enumerable.Repeat("wait 0.5\nshow\n", 8))
            + "click btn-Next\nwait 5\nshow\n", prefs, "--platform", "IPhonePlayer");
        int won = o.IndexOf("完成关卡15");
        string win = o.Substring(won);
        Assert.Matches("score 2[1-9] reported to LevelTime", win);               // 20 s on level 3 plus this one
        Assert.Single(Regex.Matches(o, Regex.Escape("[ads] interstitial showing")));
        int shown = o.IndexOf("[ads] interstitial showing"), closed = o.IndexOf("[ads] interstitial closed");
        Assert.True(won > 0 && won < o.IndexOf("[ads] banner BANNER shown at BOTTOM") && won < shown && shown < closed);
        Assert.Contains("music off", o.Substring(shown, closed - shown));    // paused during the ad
        Assert.DoesNotContain("music off", o.Substring(closed));
        Assert.DoesNotContain("store review", win);
        Assert.Contains("HomeWindow/btn-toInMain", Shown(o, 9));
        Assert.DoesNotContain("puzzle", Shown(o, 9));
        Assert.Contains("[ads] banner BANNER shown at BOTTOM", HostSession.Play("wait 5\n", prefs, "--platform", "IPhonePlayer"));
    }

    [Fact]
    public void Hints_SpendRestartStepAndEndOnAWrongMove()
    {
        string o = HostSession.Play("wait 5\nclick btn-toInMain\nwait 0.5\nclick btn-prompt\nwait 4.5\n"   // during the opening: no hint, none spent
            + "move 3_2 3_1\nwait 1\nclick btn-prompt\nwait 1\nshow\n"
            + "move 2_3 2_2\nwait 1\nshow\n"
            + "move 3_2 2_2\nwait 1\nshow\n"                        // step 2 wants 3_2 to 3_1
            + "click btn-Update\nwait 1\nshow\n"
            + "move 2_2 3_2\nwait 1\nclick btn-Back\nwait 1\nshow\n", HostSession.Prefs("CURRENTLEVEL", 10, "PROMPTNUMBER", 2));
        string first = Shown(o, 1);
        Assert.Contains("lb-number \"1\"", first);                            // one stored hint was spent
        Assert.Contains("   2 | 0:N  1:S+ 2:C", first);                        // the level restarted
        Assert.Contains("hint step 1/2: C 2_3_1-2_2_1+2_2_1 (drag 2_3 to 2_2)", first);
        Assert.Contains("image MainCanvas/gohand", first);
        Assert.Contains("hint step 2/2: C 3_2_1-3_1_1+3_1_1 (drag 3_2 to 3_1)", Shown(o, 2));
        string wrong = Shown(o, 3);
        Assert.Contains("\"Wrong move. The hint has ended\"", wrong);
        Assert.Contains("Go-Prompt/btn-Update", wrong);
        Assert.DoesNotContain("hint step", wrong);
        string retry = Shown(o, 4);                                           // btn-Update gives it again
        Assert.Contains("hint step 1/2", retry);
        Assert.DoesNotContain("Go-Prompt", retry);
        Assert.DoesNotContain("Go-Prompt", Shown(o, 5));
        Assert.DoesNotContain("hint step", Shown(o, 5));
    }

    [Fact]
    public void Hints_RewardedVideoNoviceLevelsAndTheFiveMinuteHand()
    {
        string o = HostSession.Play(Enter + "show\nclick btn-prompt\nwait 0.1\nshow\nwait 1.5\nshow\n", HostSession.Prefs("CURRENTLEVEL", 2), "--platform", "Android");
        Assert.DoesNotContain("hint step", Shown(o, 1));                       // level 2 gives none by itself
        string during = Shown(o, 2);
        Assert.Contains("[ads] rewarded video playing", HostSession.After(o, "click btn-prompt"));
        Assert.Contains("music off", during);                                  // paused during the video
        Assert.DoesNotContain("hint step", during);
        Assert.Contains("[ads] rewarded video watched, reward granted", HostSession.After(o, "wait 1.5"));
        Assert.Contains("music playing", Shown(o, 3));
        Assert.Contains("hint step 1/1: C 2_1_1-2_2_1+2_2_1", Shown(o, 3));     // given by the reward

        o = HostSession.Play("wait 5\nclick btn-toInMain\nwait 3.8\nshow\nwait 297\nshow\nwait 3\nshow\n", HostSession.Prefs("CURRENTLEVEL", 7));
        Assert.Contains("hint step 1/1: C 3_1_1-3_2_1+3_2_1", Shown(o, 1));     // level 7 gives one itself
        Assert.DoesNotContain("btn-prompt/goHand", Shown(o, 2));
        Assert.Contains("btn-prompt/goHand", Shown(o, 3));                      // 5 minutes of play
    }

    // Every shipped level is won by following the hint steps the screen shows.
    [Fact]
    public void AllLevels_AreWonByFollowingTheirOwnHints()
    {
        for (int level = 1; level <= 15; level++)
        {
            StringWriter output = new StringWriter();
            HostProgram.Run(new[] { "--prefs", HostSession.Prefs("CURRENTLEVEL", level) }, new HintFollower(output), output);
            string o = output.ToString();
            Assert.DoesNotContain("[exception]", o);
            Assert.DoesNotContain("Wrong move", o);
            Match steps = Regex.Match(o, "hint step 1/([0-9])");
            Assert.True(steps.Success, "level " + level + " shows no hint");
            for (int k = 1; k <= int.Parse(steps.Groups[1].Value); k++) Assert.Contains("hint step " + k + "/", o);
            Assert.True(o.Contains("完成关卡" + level), "level " + level + " not won:\n" + o);
            Assert.Matches("WinPanel/lb-time \"00:[0-9][0-9]\"\r?\n", o);           // a first clear: white
            Assert.False((bool)typeof(GamePrompt).GetField("IsStartPrompt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GamePrompt.Instance), "level " + level + ": the hint never ended");
        }
    }

    // Feeds the host the next command from what it printed: the hint's drag, or the turn its arrow asks.
    class HintFollower : TextReader
    {
        readonly StringWriter output;
        readonly Queue<string> next = new Queue<string>(new[] { "wait 5", "click btn-toInMain", "wait 5", "click btn-prompt", "wait 1", "show" });
        int steps;

        public HintFollower(StringWriter output) { this.output = output; }

        public override string ReadLine()
        {
            if (next.Count > 0) return next.Dequeue();
            if (steps++ > 6) return null;
            string screen = output.ToString();
            screen = screen.Substring(screen.LastIndexOf("> show", StringComparison.Ordinal));
            Match c = Regex.Match(screen, @"hint step \d/\d: C .*\(drag (\d_\d) to (\d_\d)\)");
            Match r = Regex.Match(screen, @"hint step \d/\d: R (-?\d+), arrow");
            if (c.Success) next.Enqueue("move " + c.Groups[1].Value + " " + c.Groups[2].Value);
            else if (r.Success) next.Enqueue(r.Groups[1].Value == "1" ? Right : r.Groups[1].Value == "-1" ? Left : r.Groups[1].Value == "10" ? Up : Down);
            else { steps = 99; next.Enqueue("wait 4"); }
            next.Enqueue("wait 1");
            next.Enqueue("show");
            return next.Dequeue();
        }
    }

    static int Distance(string way, int bx, int by, int ex, int ey, string blanks, EItemType type)
    {
        MethodInfo m = typeof(ItemFeatures).GetMethod("getMoveXY", BindingFlags.NonPublic | BindingFlags.Instance);
        return (int)m.Invoke(ItemFeatures.Instance, new object[] { way, bx, by, ex, ey, new List<string>(blanks.Split(' ')), type });
    }

    [Fact]
    public void ItemFeatures_MoveDistanceByTypeAndEdge()
    {
        // can-move: one step, only into the next cell and only when it is empty
        Assert.Equal(1, Distance("right", 1, 1, 2, 1, "2_1 3_1", EItemType.eCanMove));
        Assert.Equal(0, Distance("right", 1, 1, 3, 1, "2_1 3_1", EItemType.eCanMove));
        Assert.Equal(0, Distance("down", 2, 2, 2, 1, "3_1", EItemType.eCanMove));
        // side-move (and gravity, which uses it): slides over every empty cell, up to a block or the edge
        Assert.Equal(4, Distance("left", 5, 3, 4, 3, "4_3 3_3 2_3 1_3", EItemType.eSideMove));
        Assert.Equal(2, Distance("left", 5, 3, 4, 3, "4_3 3_3 1_3", EItemType.eSideMove));
        Assert.Equal(2, Distance("right", 1, 1, 2, 1, "2_1 3_1", EItemType.eSideMove));
        Assert.Equal(3, Distance("down", 3, 4, 3, 3, "3_3 3_2 3_1", EItemType.eSideMove));
        Assert.Equal(1, Distance("up", 4, 4, 4, 5, "4_5", EItemType.eSideMove));
        Assert.Equal(0, Distance("up", 4, 5, 4, 6, "4_6", EItemType.eSideMove));   // the top edge
        Assert.Equal(0, Distance("left", 3, 1, 1, 1, "2_1 1_1", EItemType.eSideMove)); // must start next to it
    }

    // The win check on the puzzle as it stands; the game logs the win.
    static bool Won()
    {
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try { GameResults.Instance.IsResults(); }
        finally { Console.SetOut(old); }
        return log.ToString().Contains("结果正确");
    }

    [Fact]
    public void GameResults_WinNeedsEveryFrontCellInPlaceWithTheTargetColour()
    {
        HostSession.Play(Enter, HostSession.Prefs("CURRENTLEVEL", 2));
        Dictionary<string, GameObject> go = new Dictionary<string, GameObject>();
        foreach (GameObject g in GameData.Instance.mDicGoGameItem.Keys) go[g.name] = g;
        Assert.False(Won());                                                     // the start: 2_1 and 2_2 swapped

        GameData.Instance.mDicGoGameItem[go["2_1_1"]].mColor = "2";             // colours as the target, types as they are
        GameData.Instance.mDicGoGameItem[go["2_2_1"]].mColor = "1";
        GameData.Instance.mDicGoGameItem[go["1_1_1"]].mColor = "3";
        Assert.False(Won());                                                     // one colour off
        GameData.Instance.mDicGoGameItem[go["1_1_1"]].mColor = "0";
        go["3_3_1"].SetActive(false);
        Assert.False(Won());                                                     // one cell empty
        go["3_3_1"].SetActive(true);
        go["1_2_1"].transform.position += new Vector3(0.12f, 0f, 0f);
        Assert.False(Won());                                                     // a block between cells
        go["1_2_1"].transform.position -= new Vector3(0.12f, 0f, 0f);
        Assert.True(Won());
    }

    [Fact]
    public void GameData_ParsesLevelsAndStepsBackPastTheLast()
    {
        string o = HostSession.Play(Enter + "show\n", HostSession.Prefs("CURRENTLEVEL", 16));
        Assert.Contains("[error] 大于光卡==16--总关卡数15", o);
        Assert.Contains("puzzle 5x5", Shown(o, 1));                              // level 15 instead
        Assert.Equal(15, GameData.Instance.mLevelCount);

        string root = Resources.Root, dir = Path.Combine(Path.GetTempPath(), "cube-data-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        File.Copy(Path.Combine(root, "Data", "CubeColor.txt"), Path.Combine(dir, "Data", "CubeColor.txt"));
        File.WriteAllText(Path.Combine(dir, "Data", "LEVELDATA.txt"),
            "1_1_1=2#1|1_2_1=0#4^\r\n1_2_1=0#4|2_1_1=2#1^1=C,1_1_1-2_1_1+2_1_1|2=R,-10^1-1,4@\n"  // split over lines
            + "1_1_1=0#1^1_1_1=0#1@\n"                                                           // no hint or info part
            + "1_1_1=0#1^1_1_1=0#1^1=R,1^1-1,3");                                                // no closing @: dropped
        try
        {
            Engine.Reset();
            Scene.ResetGameStatics();
            Resources.Root = dir;
            PlayerPrefs.FilePath = HostSession.NewPrefs();
            Assert.Equal(2, GameData.Instance.mLevelCount);
            GameData.Instance.InitData(1);
            Dictionary<EDataType, Dictionary<string, string[]>> level = GameData.Instance.mDicDataLevelCurrent;
            Assert.Equal(EColumns.eFour, GameData.Instance.eColumns);
            Assert.Equal(new[] { "2", "1" }, level[EDataType.eBegin]["1_1_1"]);
            Assert.Equal(2, level[EDataType.eResult].Count);
            Assert.Equal(new[] { "R", "-10" }, level[EDataType.ePrompt]["2"]);
            Assert.Throws<IndexOutOfRangeException>(() => GameData.Instance.InitData(2));
        }
        finally
        {
            Resources.Root = root;
            Engine.Reset();
        }
    }

    [Fact]
    public void TouchBack_SnapsTheCubeToTheNearestFace()
    {
        HostSession.Play(Enter, HostSession.Prefs("CURRENTLEVEL", 2));
        Transform cube = GameObject.Find("GameRoot").transform.Find("GameBegin");
        // Turned by a drag (about world Y sideways, about world X up and down), released: the turn ends on a face.
        Action<Quaternion, bool, Quaternion> snaps = (start, sideways, face) =>
        {
            cube.rotation = start;
            TouchBack.Instance.OnMoveBack(sideways);
            Engine.Run(0.5f);
            Assert.True(Quaternion.Angle(cube.rotation, face) < 1f, start.eulerAngles + " ended at " + cube.rotation.eulerAngles);
        };
        // One each way: back left and on right about Y, back up and on down about X.
        snaps(Quaternion.Euler(0, 30, 0), true, Quaternion.identity);
        snaps(Quaternion.Euler(0, 60, 0), true, Quaternion.Euler(0, 90, 0));
        snaps(Quaternion.Euler(-30, 0, 0), false, Quaternion.identity);
        snaps(Quaternion.Euler(-50, 0, 0), false, Quaternion.Euler(-90, 0, 0));
        Assert.False(TouchBack.Instance.IsBacking);
    }
}
