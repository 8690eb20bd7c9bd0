// Settings, purchases and share, played from the host; ads and the leaderboard
// are checked with the wins and hints in PlayTests.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Drives a host session with a newline-separated script of commands and asserts on its text
/// output, where each command is echoed as "&gt; command" and followed by what it produced. Seg and
/// HostSession.After cut that output so each assertion sees only the lines after one command. Tests
/// that check persistence create a prefs file with HostSession.NewPrefs and pass it to a later
/// Play, so the second run reads what the first saved. The platform is picked with "--platform"
/// arguments, and one test sets the static UnityPurchasing.ApproveForTests flag and resets it
/// afterwards.
/// </summary>
public class ServicesTests
{
    // From a new game into level 1, past its opening.
    const string IntoLevel1 = "wait 5\nclick btn-toInMain\nwait 5\n";

    /// <summary>
    /// The trailing slash lets item names be appended directly; trimming it, as in the first test,
    /// names the item list itself.
    /// </summary>
    const string Item = "SettingWindow/itemList/item/";

    /// <summary>
    /// Regex.Escape makes the part match literally, so "[store] buy" is not read as a character
    /// class; matches do not overlap.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    // The output from the k-th (1-based) echo of command up to the next echo of until (or the end).
    static string Seg(string o, string command, int k, string until = null)
    {
        // Starting at -1 makes the first search begin at index 0, and each later pass searches
        // just past the previous hit, so k = 2 lands on the second echo.
        int at = -1;
        for (int i = 0; i < k; i++)
        {
            // This is a plain text search, so a longer command that begins with the same text,
            // such as "> wait 15" for "wait 1", also counts as an echo.
            at = o.IndexOf("> " + command, at + 1, System.StringComparison.Ordinal);
            // Fails the test, naming the command and k, when the output holds fewer than k echoes.
            Assert.True(at >= 0, "no command " + command + " #" + k);
        }
        // The end echo is searched only after the start; with no until, or no later echo, end
        // stays negative and the segment runs to the end of the output. For example, Seg(o, "click
        // btn-menu", 2, "drag") spans the second menu click up to the drag.
        int end = until == null ? -1 : o.IndexOf("> " + until, at + 1, System.StringComparison.Ordinal);
        return end < 0 ? o.Substring(at) : o.Substring(at, end - at);
    }

    [Fact]
    public void SettingsMenuFliesOutClosesAndSavesItsToggles()
    {
        // A fresh prefs file is used so that the restart below reads only the toggles saved by
        // this run.
        string prefs = HostSession.NewPrefs();
        string o = HostSession.Play("wait 5\nclick btn-toInMain\nclick btn-menu\nwait 1\nshow\nwait 4\n" +
            "click btn-menu\nwait 2\nshow\ndrag 700 900 900 900 0.5\nclick Sound\nclick Music\nclick Light\nclick Buy\nwait 1\nshow\n" +
            "click bt_backGround\nwait 3\nshow\nclick btn-menu\nwait 2\nshow\nclick Levelin\nwait 3\nshow\n", prefs);
        Assert.DoesNotContain("SettingWindow", Seg(o, "click btn-menu", 1, "wait 4")); // not during the opening
        string open = Seg(o, "click btn-menu", 2, "drag");
        Assert.Contains("button MainCanvas/LoadUI/" + Item + "Replay", open);
        Assert.Contains("image MainCanvas/LoadUI/SettingWindow/itemList/go-Hand", open);   // first-time hand
        // This span covers the 200 px drag and all four toggle clicks.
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

        // The second session only waits and shows, so "glow off, music off" there can only come
        // from the saved prefs.
        string restarted = HostSession.Play("wait 5\nshow\n", prefs);
        Assert.Contains("glow off, music off", restarted);
    }

    [Fact]
    public void EveryPurchaseReachesTheStoreAndEndsUnpaid()
    {
        // The same script runs for both platforms; on IPhonePlayer every product id carries the
        // "_ios" suffix.
        foreach (string platform in new[] { "Android", "IPhonePlayer" })
        {
            string suffix = platform == "Android" ? "" : "_ios";
            string o = HostSession.Play(IntoLevel1 + "click btn-menu\nwait 2\nclick Buy\nclick btn-prompt10\nclick btn-ads\nshow\n" +
                "wait 1\nshow\nclick btn-ads\nwait 1\nclick btn-promptAndads\nwait 1\nclick btn-restoreBuy\nwait 1\nshow\n",
                null, "--platform", platform);
            Assert.Contains("[store] ready with 3 products", o);
            string paying = Seg(o, "click btn-prompt10", 1, "wait 1");
            Assert.Equal(1, Count(paying, "[store] buy"));   // a second button while paying does nothing
            Assert.Contains("image MainCanvas/LoadUI/goQuan/quan", paying);
            // The first "wait 1" comes right after the first purchase attempt, so this span shows
            // how that attempt ends.
            string failed = Seg(o, "wait 1", 1, "click btn-ads");
            Assert.Contains("[store] com_prompt_10" + suffix + " not paid", failed);
            Assert.DoesNotContain("goQuan", failed);
            Assert.Contains("[store] com_remove_ads" + suffix + " not paid", o);
            Assert.Contains("[store] com_prompt_ads" + suffix + " not paid", o);
            string restore = HostSession.After(o, "click btn-restoreBuy");
            Assert.Contains("[store] nothing to restore", restore);
            Assert.Contains("text MainCanvas/LoadUI/goRemind/bg/lb \"Nothing Recovery \"", restore);
            Assert.DoesNotContain("goQuan", restore);
            // The hint count is still 0 after the failed purchases and the restore.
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
        // One refusal for each of the three call and send lines aimed at InPurchase.
        Assert.Equal(3, Count(o, "! InPurchase is the store's listener"));
        Assert.Contains("! SetEditorData is the level editor's tool", o);
        Assert.Contains("btn-prompt/lb-number \"0\"", HostSession.After(o, "show"));
        // The prefs file is read back to check that no ad-removal key was written.
        Assert.DoesNotContain("ADS", System.IO.File.ReadAllText(prefs));
    }

    [Fact]
    public void ApprovedPurchasesGiveHintsAndRemoveAds()
    {
        string prefs = HostSession.NewPrefs();
        string o;
        // The flag is static and shared, so the finally block clears it even if Play throws, and
        // later tests see an unapproved store again.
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
        // Pointing PlayerPrefs at the same file zeroes the hints while keeping the ad removal
        // bought above, so the next run is out of hints but has no ads.
        PlayerPrefs.SetInt("PROMPTNUMBER", 0);
        // The second session reuses the prefs and platform of the first.
        string free = HostSession.Play(IntoLevel1 + "move 1_1 2_1\nwait 4\nclick btn-Next\nwait 5\nclick btn-prompt\nwait 2\nshow\n", prefs, "--platform", "Android");
        Assert.DoesNotContain("[ads] rewarded video", free);
        Assert.Contains("hint step 1/1: C 2_1_1-2_2_1+2_2_1", HostSession.After(free, "click btn-prompt"));
    }

    [Fact]
    public void AndroidShareFromALockedPageCountsAfterTwelveSecondsAway()
    {
        string prefs = HostSession.NewPrefs();
        // The locked page is left twice: first for 5 seconds, then for 15 seconds.
        string o = HostSession.Play(IntoLevel1 + "click btn-menu\nwait 2\nclick LevelOut\nwait 1\nclick Content/2\naway 5\nwait 2\nshow\n" +
            "click Content/2\naway 15\nwait 2\nshow\n", prefs, "--platform", "Android");
        Assert.Contains("[android] share: I have unlocked 1 levels of the cube puzzle", o);
        // This span covers the 5-second absence, which is under twelve seconds, so the page stays
        // locked and no reward appears.
        string shortAway = Seg(o, "away 5", 1, "click Content/2");
        Assert.Contains("Content/2/lock", shortAway);
        Assert.DoesNotContain("Thanks for sharing", shortAway);
        string shared = HostSession.After(o, "away 15");
        Assert.Contains("text MainCanvas/LoadUI/LevelOutWindow/LevelOut/Viewport/Content/2/nun \"1/3\"", shared);
        Assert.DoesNotContain("Content/2/lock", shared);
        Assert.Contains("Thanks for sharing! You got a hint", shared);
        // A new session on the same prefs still shows 1 hint, so the share reward was saved.
        Assert.Contains("btn-prompt/lb-number \"1\"", HostSession.Play(IntoLevel1 + "show\n", prefs, "--platform", "Android"));
    }

    [Fact]
    public void IosShareGoesToTheBridgeAndItsCallbackEarnsAtMostFourHints()
    {
        // Four success callbacks with argument x are sent, then one with y, to check that the
        // count stops at four.
        string o = HostSession.Play(IntoLevel1 + "move 1_1 2_1\nwait 4\nclick btn-Share\nshow\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess x\nsend PELDEFENNativeShareIOS OnNativeShareSuccess x\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess x\nsend PELDEFENNativeShareIOS OnNativeShareSuccess x\nshow\n" +
            "send PELDEFENNativeShareIOS OnNativeShareSuccess y\nshow\n", null, "--platform", "IPhonePlayer");
        // The pattern accepts any single digit for the last place of the average time.
        Assert.Matches(@"\[ios\] share sheet: I have unlocked 2 levels of the cube puzzle with an average time of 00:0\d", o);
        Assert.Contains("btn-prompt/lb-number \"0\"", Seg(o, "click btn-Share", 1, "send"));
        // The span runs from the fourth x callback to the following y send.
        Assert.Contains("btn-prompt/lb-number \"4\"", Seg(o, "send PELDEFENNativeShareIOS OnNativeShareSuccess x", 4, "send"));
        Assert.Contains("btn-prompt/lb-number \"4\"", HostSession.After(o, "send PELDEFENNativeShareIOS OnNativeShareSuccess y"));
    }
}
