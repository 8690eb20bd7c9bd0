// Jobs 8 (settings), 10 (purchases), 11 (ads), 12 (share) and 13 (leaderboard), played from the host.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    // From a new game into level 1, past its opening.
    const string IntoLevel1 = "wait 5\nclick btn-toInMain\nwait 5\n";

    // Levels 1 to 12 won by their own hint steps (notes/LEVELS.md); a quarter turn is a 370 px drag.
    const string Win12 = IntoLevel1 +
        "move 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 2_1 2_2\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\n" +
        "drag 350 600 720 600\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 2_1 3_1\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 1_1 2_2\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 3_1 3_2\nwait 4\nclick btn-Next\nwait 5\n" +
        "drag 720 600 350 600\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 5_3 4_3\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 2_3 2_2\nwait 1\nmove 3_2 3_1\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 2_1 3_1\nwait 1\ndrag 540 300 540 670\nwait 4\nclick btn-Next\nwait 5\n" +
        "drag 540 670 540 300\nwait 1\nmove 2_2 3_2\nwait 4\n";

    // Levels 13 to 15, after Win12.
    const string Win15 = Win12 + "click btn-Next\nwait 5\n" +
        "drag 350 600 720 600\nwait 1\nmove 1_3 2_3\nwait 4\nclick btn-Next\nwait 5\n" +
        "move 2_3 3_2\nwait 1\nmove 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\n" +
        "drag 720 600 350 600\nwait 1\ndrag 540 300 540 670\nwait 1.5\n";

    const string Item = "SettingWindow/itemList/item/";

    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    // The output from the k-th (1-based) echo of command up to the next echo of until (or the end).
    static string Seg(string o, string command, int k, string until = null)
    {
        int at = -1;
        for (int i = 0; i < k; i++)
        {
            at = o.IndexOf("> " + command, at + 1, System.StringComparison.Ordinal);
            Assert.True(at >= 0, "no command " + command + " #" + k);
        }
        int end = until == null ? -1 : o.IndexOf("> " + until, at + 1, System.StringComparison.Ordinal);
        return end < 0 ? o.Substring(at) : o.Substring(at, end - at);
    }

    [Fact]
    public void SettingsMenuFliesOutClosesAndSavesItsToggles()
    {
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play("wait 5\nclick btn-toInMain\nclick btn-menu\nwait 1\nshow\nwait 4\n" +
            "click btn-menu\nwait 2\nshow\ndrag 700 900 900 900 0.5\nclick Sound\nclick Music\nclick Light\nclick Buy\nwait 1\nshow\n" +
            "click bt_backGround\nwait 3\nshow\nclick btn-menu\nwait 2\nshow\nclick Levelin\nwait 3\nshow\n", prefs);
        Assert.DoesNotContain("SettingWindow", Seg(o, "click btn-menu", 1, "wait 4")); // not during the opening
        string open = Seg(o, "click btn-menu", 2, "drag");
        Assert.Contains("button MainCanvas/LoadUI/" + Item + "Replay", open);
        Assert.Contains("image MainCanvas/LoadUI/SettingWindow/itemList/go-Hand", open);   // first-time hand
        string toggled = Seg(o, "click Buy", 1, "click bt_backGround");
        Assert.Contains("turned MainCanvas/LoadUI/" + Item.TrimEnd('/') + " (0, 0, 40)", toggled); // MoveSetting: 200 px
        Assert.Contains("camera orthographic, glow off, music off", toggled);
        Assert.Contains(Item + "Sound [#3C5050]", toggled);
        Assert.Contains(Item + "Buy/buy/btn-prompt10", toggled);
        Assert.DoesNotContain("SettingWindow", Seg(o, "click bt_backGround", 1, "click btn-menu"));
        string again = Seg(o, "click btn-menu", 3, "click Levelin");
        Assert.Contains(Item + "Home", again);
        Assert.DoesNotContain("go-Hand", again);           // once only
        Assert.DoesNotContain("buy/btn-prompt10", again);   // the buy sub-menu collapsed on close
        Assert.Contains("LevelInWindow/LevelIn/Viewport/Content/1/lb-time \"Play\"", HostSession.After(o, "click Levelin"));

        string restarted = HostSession.Play("wait 5\nshow\n", prefs);
        Assert.Contains("glow off, music off", restarted);
    }

    [Fact]
    public void EveryPurchaseReachesTheStoreAndEndsUnpaid()
    {
        foreach (string platform in new[] { "Editor", "Android", "IPhonePlayer" })
        {
            string suffix = platform == "Android" ? "" : "_ios";
            string o = HostSession.Play(IntoLevel1 + "click btn-menu\nwait 2\nclick Buy\nclick btn-prompt10\nclick btn-ads\nshow\n" +
                "wait 1\nshow\nclick btn-ads\nwait 1\nclick btn-promptAndads\nwait 1\nclick btn-restoreBuy\nwait 1\nshow\n",
                null, "--platform", platform);
            Assert.Contains("[store] ready with 3 products", o);
            string paying = Seg(o, "click btn-prompt10", 1, "wait 1");
            Assert.Equal(1, Count(paying, "[store] buy"));   // a second button while paying does nothing
            Assert.Contains("image MainCanvas/LoadUI/goQuan/quan", paying);
            string failed = Seg(o, "wait 1", 1, "click btn-ads");
            Assert.Contains("[store] com_prompt_10" + suffix + " not paid", failed);
            Assert.DoesNotContain("goQuan", failed);
            Assert.Contains("[store] com_remove_ads" + suffix + " not paid", o);
            Assert.Contains("[store] com_prompt_ads" + suffix + " not paid", o);
            string restore = HostSession.After(o, "click btn-restoreBuy");
            Assert.Contains("[store] nothing to restore", restore);
            Assert.Contains("text MainCanvas/LoadUI/goRemind/bg/lb \"Nothing Recovery \"", restore);
            Assert.DoesNotContain("goQuan", restore);
            Assert.Contains("btn-prompt/lb-number \"0\"", restore);
        }
    }

    // Only the store calls its listener, and SetEditorData lives in the editor's scene: no reward from the host.
    [Fact]
    public void TheHostCannotPassThePurchaseCheck()
    {
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play(IntoLevel1 + "call InPurchase InPurchase.onBuySuccess com_prompt_10_ios\n"
            + "send InPurchase onBuySuccess com_prompt_10_ios\ncall InPurchase InPurchase.onBuySuccess com_prompt_ads_ios\n"
            + "new Dev\nadd Dev SetEditorData\nshow\n", prefs, "--platform", "IPhonePlayer");
        Assert.Equal(3, Count(o, "! InPurchase is the store's listener"));
        Assert.Contains("! SetEditorData is the level editor's tool", o);
        Assert.Contains("btn-prompt/lb-number \"0\"", HostSession.After(o, "show"));
        Assert.DoesNotContain("ADS", System.IO.File.ReadAllText(prefs));
    }

    [Fact]
    public void ApprovedPurchasesGiveHintsAndRemoveAds()
    {
        string prefs = HostSession.NewPrefs();
        string o;
        UnityPurchasing.ApproveForTests = true;
        try
        {
            o = HostSession.Play(IntoLevel1 + "click btn-menu\nwait 2\nclick Buy\nclick btn-prompt10\nwait 1\nshow\n" +
                "click btn-ads\nwait 1\nclick btn-promptAndads\nwait 1\nshow\n", prefs, "--platform", "Android");
        }
        finally
        {
            UnityPurchasing.ApproveForTests = false;
        }
        Assert.Contains("btn-prompt/lb-number \"10\"", HostSession.After(o, "click btn-prompt10"));
        Assert.Contains("[ads] banner hidden", Seg(o, "click btn-ads", 1, "click btn-promptAndads"));
        Assert.Contains("btn-prompt/lb-number \"25\"", HostSession.After(o, "click btn-promptAndads")); // + one per level
        Assert.DoesNotContain("goQuan", HostSession.After(o, "click btn-promptAndads"));

        // No ads left: out of hints, the hint button gives the hint with no video.
        PlayerPrefs.FilePath = prefs;
        PlayerPrefs.SetInt("PROMPTNUMBER", 0);
        string free = HostSession.Play(IntoLevel1 + "move 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\nclick btn-prompt\nwait 2\nshow\n", prefs, "--platform", "Android");
        Assert.DoesNotContain("[ads] rewarded video", free);
        Assert.Contains("hint step 1/1: C 2_1_1-2_2_1+2_2_1", HostSession.After(free, "click btn-prompt"));
    }

    [Fact]
    public void OutOfHintsOnAndroidTheRewardedVideoGivesTheHint()
    {
        string o = HostSession.Play(IntoLevel1 + "move 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\nclick btn-prompt\nwait 0.1\nshow\nwait 1.5\nshow\n",
            null, "--platform", "Android");
        Assert.Contains("[ads] init with app key \"YOUR_ANDROID_APP_KEY\"", o);
        string during = Seg(o, "click btn-prompt", 1, "wait 1.5");
        Assert.Contains("[ads] rewarded video playing", during);
        Assert.Contains("music off", during);
        Assert.DoesNotContain("hint step", during);
        string after = HostSession.After(o, "wait 1.5");
        Assert.Contains("[ads] rewarded video watched, reward granted", after);
        Assert.Contains("music playing", after);
        Assert.Contains("hint step 1/1: C 2_1_1-2_2_1+2_2_1", after);
    }

    [Fact]
    public void Level15ShowsTheInterstitialAndTheBannerFromThen()
    {
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play(Win15 + string.Concat(Enumerable.Repeat("wait 0.5\nshow\n", 8)), prefs, "--platform", "Android");
        Assert.Equal(1, Count(o, "[ads] interstitial showing"));   // none before level 15
        int won = o.IndexOf("完成关卡15"), shown = o.IndexOf("[ads] interstitial showing"), closed = o.IndexOf("[ads] interstitial closed");
        Assert.True(won > 0 && won < o.IndexOf("[ads] banner BANNER shown at BOTTOM") && won < shown && shown < closed);
        Assert.Contains("music off", o.Substring(shown, closed - shown));   // paused during the ad
        Assert.DoesNotContain("music off", o.Substring(closed));
        Assert.Contains("WinPanel/btn-Next", o.Substring(closed));

        Assert.Contains("[ads] banner BANNER shown at BOTTOM", HostSession.Play("wait 5\n", prefs, "--platform", "Android"));
    }

    [Fact]
    public void AndroidShareFromALockedPageCountsAfterTwelveSecondsAway()
    {
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play("wait 5\nclick btn-begin\nwait 2\nclick Content/2\naway 5\nwait 2\nshow\n" +
            "click Content/2\naway 15\nwait 2\nshow\n", prefs, "--platform", "Android");
        Assert.Contains("[android] share: I have unlocked 1 levels of the cube puzzle", o);
        string shortAway = Seg(o, "away 5", 1, "click Content/2");
        Assert.Contains("Content/2/lock", shortAway);
        Assert.DoesNotContain("Thanks for sharing", shortAway);
        string shared = HostSession.After(o, "away 15");
        Assert.Contains("text MainCanvas/LoadUI/LevelOutWindow/LevelOut/Viewport/Content/2/nun \"1/3\"", shared);
        Assert.DoesNotContain("Content/2/lock", shared);
        Assert.Contains("Thanks for sharing! You got a hint", shared);
        Assert.Contains("btn-prompt/lb-number \"1\"", HostSession.Play(IntoLevel1 + "show\n", prefs, "--platform", "Android"));
    }

    [Fact]
    public void IosShareGoesToTheBridgeAndItsCallbackEarnsAtMostFourHints()
    {
        string o = HostSession.Play(IntoLevel1 + "move 1_1 2_1\nwait 4\nclick btn-Share\nshow\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess x\nsend PELDEFENNativeShareIOS OnNativeShareSuccess x\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess x\nsend PELDEFENNativeShareIOS OnNativeShareSuccess x\nshow\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess y\nshow\n", null, "--platform", "IPhonePlayer");
        Assert.Matches(@"\[ios\] share sheet: I have unlocked 2 levels of the cube puzzle with an average time of 00:0\d", o);
        Assert.Contains("btn-prompt/lb-number \"0\"", Seg(o, "click btn-Share", 1, "send"));
        Assert.Contains("btn-prompt/lb-number \"4\"", Seg(o, "send PELDEFENNativeShareIOS OnNativeShareSuccess x", 4, "send"));
        Assert.Contains("btn-prompt/lb-number \"4\"", HostSession.After(o, "send PELDEFENNativeShareIOS OnNativeShareSuccess y"));

        // After two pages unlocked by sharing, a locked page asks for a review instead.
        string review = HostSession.Play("wait 5\nclick btn-begin\nwait 2\nclick Content/2\nwait 0.5\nshow\n",
            HostSession.Prefs("SHAREPageCOUNT", 2), "--platform", "IPhonePlayer");
        Assert.DoesNotContain("share sheet", review);
        Assert.Contains("[ios] store review requested", review);
        Assert.Contains("Content/2/lock", HostSession.After(review, "show"));
    }

    [Fact]
    public void IosWinsReportScoresTheBoardShowsThemAndLevel12AsksForAReview()
    {
        string o = HostSession.Play(Win12 + "click btn-Next\nwait 5\nclick btn-menu\nwait 2\nclick Rank\n", null, "--platform", "IPhonePlayer");
        Assert.Contains("[gamecenter] signed in", o);
        Assert.Contains("[gamecenter] score 2 reported to OpenLevel", Seg(o, "move 1_1 2_1", 1, "click btn-Next"));
        Assert.Contains("[gamecenter] score 13 reported to OpenLevel", o);
        Assert.Equal(1, Count(o, "[ios] store review requested"));
        Assert.True(o.IndexOf("完成关卡12") < o.IndexOf("[ios] store review requested"));
        Assert.Contains("[gamecenter] leaderboard: OpenLevel 13", HostSession.After(o, "click Rank"));
    }
}
