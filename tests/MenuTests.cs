/*
 * Runs the menu scene and checks its labels, the sound switch and its saved preference, the walk
 * to the load and save panel, and what new game, continue, feedback and Escape lead to. Some tests
 * rewrite the preferences file between runs to fake an existing save.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Session.Run joins commands with newlines, so this one string acts as three taps walking from
    /// the main panel to the load and save panel.
    /// </summary>
    public const string ToLoadSave = "tap Canvas/PanelMain/btn Play\ntap Canvas/PanelSingle/btnSINGLE\ntap Canvas/PanelMode/btnSURVIVAL";

    /// <summary>
    /// The path ends in (Clone), the name Unity gives an instantiated object, so the sound switch
    /// is a copy placed under the play button.
    /// </summary>
    const string Music = "Canvas/PanelMain/btn Play(Clone)";

    [Fact]
    public void MenuIsInChinese()
    {
        using (Session s = new Session())
        {
            string shown = s.Run("menu", "show", "show Canvas/PanelLOADSAVE/btnFEEDBACK", "show Canvas/PanelSingle/btnMULTIPLAYER",
                "show Canvas/PanelSingle/btnSINGLE", "show Canvas/PanelLOADSAVE/btnNEWGAME", "show Canvas/Loading", "show Canvas/PanelSingle/txt", "show Canvas/PanelMode/txt", "show Canvas/PanelLOADSAVE/txt (1)");
            Assert.Contains("Canvas/PanelMain/btn Play/Text: 开始", shown);
            Assert.Contains("Canvas/Loading: inactive", shown);
            Assert.Contains("Text 加载中……", shown);
            Assert.Contains("Text 暂时不可使用", shown);
            Assert.Contains("Text 敬请期待", shown);
            Assert.Contains("txt (1): inactive position (0.00, 0.00, 0.00) euler (0.00, 0.00, 0.00)\n  Text  enabled", shown);
            // Both unavailable buttons are inactive with a zero button scale, 200 units right of
            // btnSINGLE and btnNEWGAME.
            Assert.Contains("btnFEEDBACK: inactive position (200.00, -100.00, 0.00) euler (0.00, 0.00, 0.00)\n  Image blank enabled True color RGBA(1.00, 1.00, 1.00, 1.00) fill 1.00\n  Button scale (0.00, 0.00, 0.00)", shown);
            Assert.Contains("btnMULTIPLAYER: inactive position (200.00, 0.00, 0.00) euler (0.00, 0.00, 0.00)\n  Image blank enabled True color RGBA(1.00, 1.00, 1.00, 1.00) fill 1.00\n  Button scale (0.00, 0.00, 0.00)", shown);
            Assert.Contains("btnSINGLE: inactive position (0.00, 0.00, 0.00)", shown);
            Assert.Contains("btnNEWGAME: inactive position (0.00, -100.00, 0.00)", shown);
            Assert.Single(Engine.Roots().FindAll(g => g.name == "Island(Clone)"));
        }
    }

    [Fact]
    public void SoundSwitchMutesAndHoldsAtTheNextStart()
    {
        using (Session s = new Session())
        {
            // The first show lists the switch label before the tap and the second after it, so
            // both labels appear in one output.
            string first = s.Run("menu", "show", "tap " + Music, "show");
            Assert.Contains(Music + "/Text: 声音:开", first);
            Assert.Contains(Music + "/Text: 声音:关", first);
            Assert.Equal(0f, AudioListener.volume);
            // Pref returns the raw JSON token, so an int stored as 0 reads back as the string "0".
            Assert.Equal("0", s.Pref("int", "MyMusicSound"));
            // A new Run restarts the menu in the same session, and the saved 0 restores the off
            // label and zero volume.
            Assert.Contains(Music + "/Text: 声音:关", s.Run("menu", "show"));
            Assert.Equal(0f, AudioListener.volume);
            s.Run("menu", "tap " + Music);
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal("1", s.Pref("int", "MyMusicSound"));
        }
    }

    [Fact]
    public void NavigationShowsTheLoadButtonOnlyWithASave()
    {
        using (Session s = new Session())
        {
            string[] walk = { "tap Canvas/PanelMain/btn Play", "show", "tap Canvas/PanelSingle/btnSINGLE", "show", "tap Canvas/PanelMode/btnSURVIVAL", "show", "show Canvas/PanelLOADSAVE/btnLOAD" };
            string shown = s.Run("menu", walk);
            Assert.Contains("scene menu\nCanvas/PanelSingle/txt: 暂时不可使用", shown);
            Assert.Contains("scene menu\nCanvas/PanelMode/txt: 敬请期待", shown);
            Assert.Contains("scene menu\nCanvas/PanelLOADSAVE/txt (1): ", shown);
            Assert.Contains("btnLOAD: inactive", shown);
            // Overwriting the prefs file between runs fakes an existing save.
            System.IO.File.WriteAllText(s.Prefs, "{\"int\":{\"haveSave\":1}}");
            Assert.Contains("btnLOAD: active", s.Run("menu", walk));
        }
    }

    [Fact]
    public void NewGameSavesNewgameAndLoadsTheGame()
    {
        using (Session s = new Session())
        {
            Assert.Contains("scene game", s.Run("menu", ToLoadSave, "tap Canvas/PanelLOADSAVE/btnNEWGAME", "show"));
            Assert.Equal("1", s.Pref("int", "newgame"));
        }
    }

    [Fact]
    public void ContinueLoadsTheGameOnlyWithASave()
    {
        using (Session s = new Session())
        {
            // Without a save the tap stays on the menu and writes no newgame key, so Pref returns
            // null.
            Assert.Contains("scene menu", s.Run("menu", ToLoadSave, "tap Canvas/PanelLOADSAVE/btnLOAD", "show"));
            Assert.Null(s.Pref("int", "newgame"));
            System.IO.File.WriteAllText(s.Prefs, "{\"int\":{\"haveSave\":1}}");
            Assert.Contains("scene game", s.Run("menu", ToLoadSave, "tap Canvas/PanelLOADSAVE/btnLOAD", "show"));
            // Continuing from a save stores newgame as 0, where the new game button stores 1.
            Assert.Equal("0", s.Pref("int", "newgame"));
        }
    }

    [Fact]
    public void FeedbackOpensTheLink()
    {
        // Platform calls such as opening a URL are printed to standard output, which Session
        // captures.
        using (Session s = new Session())
            Assert.Contains("OpenURL https://example.com/feedback", s.Run("menu", ToLoadSave, "tap Canvas/PanelLOADSAVE/btnFEEDBACK"));
    }

    [Fact]
    public void BackQuitsThroughTheAndroidBridge()
    {
        using (Session s = new Session())
            Assert.Contains("AndroidJavaClass org.roid.sharp.ILBridge.exit(com.unity3d.player.UnityPlayer.currentActivity)", s.Run("menu", "key Escape"));
    }
}
