// Start, Home, level pages, levels of a page, language, progress kept; and the
// unlock and time rules they rest on.
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the host through HostSession and reads the printed screen. Checks on UserData,
/// GameData or GameTime read the singletons that the most recent Play left behind, so they must
/// come right after the Play they are about.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Counts the direct children of LoadUI with the given name in the scene the last Play left. A
    /// hidden window still counts; a destroyed one does not.
    /// </summary>
    static int LoadUIChildren(string name)
    {
        Transform ui = GameObject.Find("LoadUI").transform;
        int n = 0;
        for (int i = 0; i < ui.childCount; i++) if (ui.GetChild(i).name == name) n++;
        return n;
    }

    [Fact]
    public void StartFadesInSplashThenShowsHomeAndHidesSplash()
    {
        // BEGINGBanADS set to 1 in the prefs is what lets the banner show. The second Play has no
        // such key and shows no banner.
        string earned = HostSession.Prefs("BEGINGBanADS", 1);
        string o = HostSession.Play("show\nwait 0.5\nshow\nwait 1\nshow\nwait 5\nshow\n", earned, "--platform", "Android");
        // shows[0] is the output before the first show, so shows[n] holds what the nth show
        // printed plus the output of the commands up to the next show. The show echoes fall at 0,
        // 0.5, 1.5 and 6.5 seconds.
        string[] shows = o.Split("> show");
        Assert.DoesNotContain("LoinWindow/00", shows[1]);                     // still transparent
        Assert.Contains("image MainCanvas/LoadUI/LoinWindow/00", shows[2]);  // faded in
        Assert.DoesNotContain("HomeWindow", shows[2]);
        Assert.Contains("[ads] init with app key \"YOUR_ANDROID_APP_KEY\"", shows[2]);
        Assert.Contains("[ads] banner BANNER shown", shows[2]);
        Assert.Contains("[store] ready", shows[2]);
        Assert.Contains("music playing", shows[3]);
        Assert.Contains("glow on", shows[3]);
        Assert.Contains("button MainCanvas/LoadUI/HomeWindow/btn-begin", shows[3]);
        Assert.Contains("LoinWindow/00", shows[3]);                           // drawn over Home until it goes
        Assert.Contains("HomeWindow/btn-toInMain", shows[4]);
        Assert.DoesNotContain("LoinWindow", shows[4]);
        Assert.Equal(0, LoadUIChildren("LoinWindow"));                        // non-resident: destroyed

        // Not earned: no banner; on iOS the leaderboard signs in.
        o = HostSession.Play("wait 6\n", null, "--platform", "IPhonePlayer");
        Assert.DoesNotContain("[ads] banner", o);
        Assert.Contains("[gamecenter] signed in", o);
    }

    [Fact]
    public void HomeSpinsCurrentLevelAndTapHintGoesOnceToInMainIsUsed()
    {
        // The same prefs file is reused by all three Plays, so the hand state carries over. It is
        // hidden on the first start, shown on the second, and gone on the third once btn-toInMain
        // has been clicked.
        string prefs = HostSession.Prefs("CURRENTLEVEL", 9);
        string o = HostSession.Play("wait 6\nshow\n", prefs);
        Assert.DoesNotContain("goHand", o);                                    // not on the very first build
        Assert.Equal(9, UserData.Instance.mCurrentPlayLevel);
        Assert.Equal(EColumns.eFive, GameData.Instance.eColumns);
        // The Home cube must print exactly as many cubes as the current level has eBegin entries.
        int blocks = GameData.Instance.mDicDataLevelCurrent[EDataType.eBegin].Count;
        Assert.Contains("cubes Positive/go: " + blocks + " (", o);

        o = HostSession.Play("wait 6\nshow\nwait 1\nshow\nclick btn-toInMain\nwait 5\nshow\n", prefs);
        string[] shows = o.Split("> show");
        Assert.Contains("camera perspective", shows[1]);
        Assert.Contains("image MainCanvas/LoadUI/HomeWindow/goHand", shows[1]);
        // Only the first line of the cube printout is compared. Its change over the one-second
        // wait is what shows the cube is spinning.
        string turn1 = shows[1].Substring(shows[1].IndexOf("cubes Positive/go"));
        string turn2 = shows[2].Substring(shows[2].IndexOf("cubes Positive/go"));
        Assert.Contains("turned (0, ", turn2);
        Assert.NotEqual(turn1.Split('\n')[0], turn2.Split('\n')[0]);           // spinning
        Assert.DoesNotContain("HomeWindow", shows[3]);
        Assert.DoesNotContain("Positive", shows[3]);
        Assert.Contains("GameMainWindow/Menu/btn-menu", shows[3]);
        Assert.Contains("puzzle 5x5 front", shows[3]);                         // the current level

        o = HostSession.Play("wait 6\nshow\n", prefs);
        Assert.DoesNotContain("goHand", o);
    }

    [Fact]
    public void LevelPagesShowCountOrTotalTimeLockAndLeadOn()
    {
        // 12 levels with two keys each, and a name and a value per key, gives 48 entries. Each
        // level is open with 300 s, so the page total is 3600 s, printed as 01:00:00.
        object[] pairs = new object[48];
        for (int i = 0; i < 12; i++)
        {
            pairs[4 * i] = "LEVEL" + (i + 1); pairs[4 * i + 1] = 1;
            pairs[4 * i + 2] = "TIMELEVEL" + (i + 1); pairs[4 * i + 3] = 300;
        }
        string all = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nshow\n", HostSession.Prefs(pairs));
        Assert.Contains("Content/1/nun \"01:00:00\"", all);                   // every level open: total time

        // The shows come in this order: the page list, page 2 tapped while locked, page 1's
        // levels, back to the page list, back to Home.
        string o = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nshow\nclick Content/2\nwait 0.5\nshow\n"
            + "click Content/1\nwait 1\nshow\nclick btn-back\nwait 1\nshow\nclick btn-back\nwait 1\nshow\n");
        string[] shows = o.Split("> show");
        Assert.Contains("LevelOutWindow/LevelOut/Viewport/Content/1/level \"Lv1\"", shows[1]);
        // With fresh prefs only level 1 is open, out of the 12 on page 1.
        Assert.Contains("Content/1/nun \"1/12\"", shows[1]);
        Assert.DoesNotContain("Content/1/lock", shows[1]);
        Assert.Contains("image MainCanvas/LoadUI/LevelOutWindow/LevelOut/Viewport/Content/2/lock", shows[1]);
        Assert.DoesNotContain("Content/2/nun", shows[1]);
        Assert.DoesNotContain("HomeWindow", shows[1]);
        Assert.Contains("goRemind/bg/lb \"Share the game to unlock this page\"", shows[2]);  // editor: no share, no error
        Assert.Contains("LevelInWindow/LevelIn/Viewport/Content/12/lb-level \"12\"", shows[3]);
        Assert.DoesNotContain("LevelOutWindow", shows[3]);
        Assert.Contains("Content/1/nun \"1/12\"", shows[4]);
        Assert.DoesNotContain("LevelInWindow", shows[4]);
        Assert.Contains("HomeWindow/btn-begin", shows[5]);
        Assert.DoesNotContain("LevelOutWindow", shows[5]);

        // Shown again after a win: the list is refreshed.
        o = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nclick Content/1\nwait 1\nclick Content/1/Bg\nwait 5\nmove 1_1 2_1\nwait 4\n"
            + "click btn-menu\nwait 1\nclick LevelOut\nwait 1\nshow\n");
        Assert.Contains("Content/1/nun \"2/12\"", HostSession.After(o, "show"));

        // iOS: the first two locked pages offer a share, whose callback opens the page and its first level.
        o = HostSession.Play("wait 6\nclick btn-toInMain\nwait 5\nclick btn-menu\nwait 2\nclick LevelOut\nwait 1\nclick Content/2\nsend PELDEFENNativeShareIOS OnNativeShareSuccess ok\n"
            + "wait 1\nshow\nclick Content/2\nwait 1\nshow\n", null, "--platform", "IPhonePlayer");
        Assert.Contains("[ios] share sheet", o);
        shows = o.Split("> show");
        Assert.Contains("Content/2/nun \"1/3\"", shows[1]);
        Assert.Contains("LevelIn/Viewport/Content/13/lb-time \"Play\"", shows[2]);
        // After two share unlocks: a store review instead.
        o = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nclick Content/2\nwait 0.5\nshow\n", HostSession.Prefs("SHAREPageCOUNT", 2), "--platform", "IPhonePlayer");
        Assert.Contains("[ios] store review requested", o);
        Assert.DoesNotContain("[ios] share sheet", o);
        Assert.Contains("Please rate us", o);
        Assert.Contains("Content/2/lock", HostSession.After(o, "show"));
    }

    [Fact]
    public void LevelsOfAPageShowTimePlayLockPreviewAndStartOpenOnes()
    {
        // LEVEL2 opens level 2, and 75 s on level 1 prints as 01:15. Level 3 has neither key, so
        // it is locked.
        string prefs = HostSession.Prefs("LEVEL2", 1, "TIMELEVEL1", 75);
        string o = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nclick Content/1\nwait 1\nshow\n"
            + "click Content/3/Bg\nwait 1\nshow\nclick Content/2/Bg\nwait 5\nshow\n", prefs);
        string page = HostSession.After(o, "click Content/1");
        Assert.Contains("LevelIn/Viewport/Content/1/lb-time \"01:15\"", page);
        Assert.Contains("LevelIn/Viewport/Content/2/lb-time \"Play\"", page);
        Assert.DoesNotContain("Content/3/lb-time", page);
        Assert.Contains("image MainCanvas/LoadUI/LevelInWindow/LevelIn/Viewport/Content/3/lock", page);
        Assert.DoesNotContain("Content/2/lock", page);
        // Level 2 is 3x3, so its preview has 9 coloured cubes. Level 12 is 5x5, so 25 cubes, grey
        // because it is locked.
        Assert.Contains("cubes MainCanvas/LoadUI/LevelInWindow/LevelIn/Viewport/Content/2/go: 9 (#", page);  // coloured
        Assert.Contains("Content/12/go: 25 (gray)", page);                                                 // locked, 5 columns
        Assert.Contains("LevelInWindow", HostSession.After(o, "click Content/3/Bg"));                      // locked: stays
        string play = HostSession.After(o, "click Content/2/Bg");
        Assert.DoesNotContain("LevelInWindow", play);
        Assert.Contains("puzzle 3x3 front", play);
        Assert.Equal(2, UserData.Instance.mCurrentPlayLevel);

        // Backing out from a page returns to the list, where levels 1 and 2 are now open: 2/12.
        o = HostSession.Play("wait 6\nclick btn-begin\nwait 1\nclick Content/1\nwait 1\nclick btn-back\nwait 1\nshow\n", prefs);
        string back = HostSession.After(o, "click btn-back");
        Assert.Contains("LevelOut/Viewport/Content/1/nun \"2/12\"", back);
        Assert.DoesNotContain("LevelInWindow", back);
    }

    [Fact]
    public void LanguageComesFromSystemThenTheWindowSwitchesAndSavesIt()
    {
        // NewPrefs only names a path. The game writes the file, and the second Play reuses it to
        // read the saved language.
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play("wait 6\nshow\nclick btn-toInMain\nwait 5\nclick btn-menu\nwait 1\nclick Language\nwait 1\n"
            + "click LG_English\nwait 0.1\nshow\nclick bg\nwait 1\nclick Home\nwait 1\nshow\nclick btn-begin\nwait 1\nclick Content/2\nwait 0.5\nshow\n",
            prefs, "--language", "Chinese");
        // --language stands in for the system language, so Home starts with Chinese labels.
        Assert.Contains("HomeWindow/btn-begin/lb \"选关\"", HostSession.After(o, "wait 6"));
        string window = HostSession.After(o, "click LG_English");
        Assert.Contains("LanguageWinodw/go/LG_English \"English\" [yellow]", window);
        Assert.DoesNotContain("LG_Chinese \"中文\" [yellow]", window);
        Assert.DoesNotContain("LanguageWinodw", HostSession.After(o, "click Home"));
        Assert.Contains("HomeWindow/btn-begin/lb \"Levels\"", HostSession.After(o, "click Home"));
        Assert.Contains("goRemind/bg/lb \"Share the game to unlock this page\"", HostSession.After(o, "click Content/2"));

        o = HostSession.Play("wait 6\nshow\n", prefs, "--language", "Chinese");
        Assert.Contains("HomeWindow/btn-toInMain/lb \"Play\"", o);          // the saved choice wins

        // A language the game does not list falls back to English labels.
        o = HostSession.Play("wait 6\nshow\n", null, "--language", "Dutch");   // a system language the game doesn't list
        Assert.Contains("HomeWindow/btn-toInMain/lb \"Play\"", o);
    }

    [Fact]
    public void ProgressSurvivesQuitAndANewStart()
    {
        // The first run stores two hints and wins level 1. It then plays again, spends one hint,
        // turns Music and Light off, picks Chinese and quits. The second run passes English on
        // purpose, so the Chinese labels must come from the saved choice.
        string prefs = HostSession.Prefs("PROMPTNUMBER", 2);
        HostSession.Play("wait 6\nclick btn-toInMain\nwait 5\nmove 1_1 2_1\nwait 4\nclick btn-Again\nwait 1\nclick btn-prompt\nwait 1\n"
            + "click btn-menu\nwait 1\nclick Music\nclick Light\nclick Language\nwait 1\nclick LG_Chinese\nquit\n", prefs, "--language", "English");
        string o = HostSession.Play("wait 6\nshow\nclick btn-begin\nwait 1\nclick Content/1\nwait 1\nshow\nclick Content/2/Bg\nwait 5\nshow\n",
            prefs, "--language", "English");
        string home = HostSession.After(o, "wait 6");
        Assert.Contains("glow off, music off", home);
        Assert.Contains("HomeWindow/btn-begin/lb \"选关\"", home);
        Assert.DoesNotContain("goHand", home);                               // used before the quit
        string page = HostSession.After(o, "click Content/1");
        // The recorded time for level 1 must be 1 to 9 seconds, the length of the win in the first
        // run.
        Assert.Matches("Content/1/lb-time \"00:0[1-9]\"", page);
        Assert.Contains("Content/2/lb-time \"Play\"", page);
        // Two stored hints minus the one spent leaves 1 shown on the next level.
        Assert.Contains("lb-number \"1\"", HostSession.After(o, "click Content/2/Bg"));
    }

    [Fact]
    public void UnlockAndTimeRules()
    {
        // A short Play sets up the singletons that the rule checks below call.
        HostSession.Play("wait 1\n");
        GameTime t = GameTime.Instance;
        // Zero seconds gives an empty string. 90061 is one day plus 3661 s, which prints as "1d
        // 01:01:01".
        Assert.Equal("", t.getStrTime(0));
        Assert.Equal("00:59", t.getStrTime(59));
        Assert.Equal("01:15", t.getStrTime(75));
        Assert.Equal("01:02:05", t.getStrTime(3725));
        Assert.Equal("1d 01:01:01", t.getStrTime(90061));

        UserData u = UserData.Instance;
        // ClearSaveData resets the saved progress, so the counts below start from nothing.
        u.ClearSaveData();
        Assert.Equal(1, u.GetPage(1));                                        // page 1 and level 1 are always open
        Assert.Equal(1, u.GetLevel(1));
        // Opening level 13, together with the always-open level 1, makes 2 open levels.
        u.SaveLevel(13);
        Assert.Equal(2, u.GetOpenLevels);
        // Only levels 1 to 15 count toward the total: 40 + 20 = 60, and the 1000 s on level 16 is
        // left out.
        u.SaveTimeLevel(1, 40);
        u.SaveTimeLevel(15, 20);
        u.SaveTimeLevel(16, 1000);                                            // past the last level: not counted
        Assert.Equal(60, u.GetOpenTime);
        // Pages hold 12 levels each, so level 12 ends page 1 and level 13 starts page 2.
        Assert.Equal(1, GameData.Instance.mCurrentPage(12));
        Assert.Equal(2, GameData.Instance.mCurrentPage(13));
    }
}
