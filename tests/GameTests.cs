/*
 * Starts a new game through Session for each test, feeds it a script of host commands such as
 * wait, tap, hold, face, press, axis, key and show, and then checks the result. Two things are
 * checked: the state read from Player, GameManager, InventoryController and ResourceManager, and
 * the text that show returns. That text is split on "scene game" into one screen per show, so
 * screens[1] is the first shown screen. The pause, save and continue tests also pass through the
 * menu scene, using the commands that MenuTests provides. ShakeCounter is attached to the main
 * camera to count shakes by watching the camera's local position.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class GameTests
{
    /// <summary>
    /// The first island tree, used by the gathering and save tests.
    /// </summary>
    const string Tree = "Island(Clone)/Trees/Holder (0)/Tree(Clone)";



    [Fact]
    public void StartFadesTheBlurAndShowsChineseLabels()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "show", "wait 1.2", "show", "show CanvasPause/PanelPause/saved_back/lbl_saved", "show CanvasLvlUp/PanelLvlUp/Text",
                "show CanvasGame/PanelCraft/PanelProgress/Text", "show CanvasGame/PanelPlayerInfo/PanelStatistics/Text (6)");
            // screens[0] is the text before the first show; screens[1] is the screen at start and
            // screens[2] the screen 1.2 s later.
            string[] screens = shown.Split("scene game");
            // The game canvas is hidden at start and appears only after the fade, by which time
            // the axe message is shown.
            Assert.DoesNotContain("CanvasGame", screens[1]);
            Assert.Contains("CanvasGame/Messages/msg (0): + 1 斧头", screens[2]);
            Assert.False(Player.playerCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
            // These labels come from the canvases named in the explicit show commands, not from
            // the screens split above.
            foreach (string label in new[] { "Text 保存!", "Text 升级!", "Text 制作中", "Text 动物死亡:", "你好幸存者!" }) Assert.Contains(label, shown);
        }
    }

    [Fact]
    public void TutorialWalksItsStepsAndEnds()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2");
            Vector3 scale = Session.Find("CanvasTutor/Arrow (0)").transform.localScale;
            s.Do("wait 0.2");
            // The arrow's scale changes within 0.2 s, so the tutorial arrow is animating.
            Assert.NotEqual(scale, Session.Find("CanvasTutor/Arrow (0)").transform.localScale);
            // There are 26 taps on TutorNext; after each of the first 25, the text of that step
            // must be active, and the listed steps open or close the panels they explain.
            for (int step = 1; step <= 26; step++)
            {
                s.Do("tap CanvasTutor/TutorNext");
                if (step == 11) Assert.True(GameManager.Instance.panelPlayerInfo.activeSelf);
                if (step == 12) Assert.True(GameManager.Instance.panelInventory.activeSelf);
                if (step == 15) Assert.False(GameManager.Instance.panelPlayerInfo.activeSelf);
                if (step == 18) Assert.True(ResourceManager.Instance.r2_panel.activeSelf);
                if (step == 19) Assert.False(GameManager.Instance.panelCraft.activeSelf);
                if (step == 20) Assert.True(GameManager.Instance.canvasPause.enabled);
                if (step == 21) Assert.False(GameManager.Instance.canvasPause.enabled);
                if (step < 26) Assert.True(GameManager.Instance.tutorTxt[step].activeSelf);
            }
            Assert.False(GameManager.Instance.canvasTutor.enabled);
            Assert.Null(Session.Find("CanvasTutor/Arrow (0)"));
            // Once the tutorial ends, the newgame preference reads 0.
            Assert.Equal(0, PlayerPrefs.GetInt("newgame"));
        }
    }

    [Fact]
    public void StarterItemsArriveWithMessagesThatLeaveOneByOne()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "wait 1.2", "show", "wait 3", "show", "wait 30", "key Alpha3", "wait 0.1", "show");
            // Inventory amounts in cell order, ten cells; this order fixes the cell indexes used
            // elsewhere, for example cell (2) for meat and cell (9) for timber.
            Assert.Equal(new[] { 1, 3, 5, 5, 1, 3, 1, 20, 10, 12 }, InventoryController.Instance.playerItems.Select(i => i.amount));
            string[] screens = shown.Split("scene game");
            Assert.Contains("msg (0): + 1 斧头\nCanvasGame/Messages/msg (1): + 3 床", screens[1]);
            // Three seconds later the axe message has gone and every message has moved up one
            // slot.
            Assert.Contains("msg (0): + 3 床\nCanvasGame/Messages/msg (1): + 5 肉", screens[2]);
            // After 30 s and pressing Alpha3, msg (0) holds a three-digit number from 100 to 999
            // and nothing more.
            Assert.Matches("msg \\(0\\): [1-9][0-9][0-9]\n", screens[3]);
        }
    }

    [Fact]
    public void PlayerInfoShowsStatsInventoryAndMap()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "wait 1.2", "tap CanvasGame/btnAvatar", "show", "tap CanvasGame/PanelPlayerInfo/inventoryBtn", "show",
                "tap CanvasGame/PanelPlayerInfo/mapBtn", "show CanvasGame/PanelPlayerInfo/PanelMap/Map", "tap CanvasGame/btnAvatar");
            Assert.Contains("PanelStatistics/hp: 100%", shown);
            Assert.Contains("PanelStatistics/trees: 0", shown);
            Assert.Contains(Cell + "(9)/Text: 木材\n" + Cell + "(9)/Num: 12", shown);
            // The map image's sprite was made from a 256×256 texture, since the Sprite stub names
            // each sprite after its texture size.
            Assert.Contains("Image sprite 256x256", shown);
            // A second tap on the avatar button closes the player panel.
            Assert.False(GameManager.Instance.panelPlayerInfo.activeSelf);
        }
    }

    [Fact]
    public void TappingAnItemEatsOrEquipsIt()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", Inventory);
            Player.player.hp = 0.5f;
            Player.player.food = 0.9f;
            s.Do("tap " + Cell + "(2)");
            // Eating one meat raises hp from 0.5 to 0.7 and food from 0.9 to exactly 1, and the
            // meat stack drops from 5 to 4.
            Assert.Equal(0.7f, Player.player.hp, 4);
            Assert.Equal(1f, Player.player.food);
            Assert.Equal(4, Amount(ResType.MEAT_18));
            Assert.True(GameManager.Instance.sndEat.isPlaying);
            // Cell (11) selects the bare hand, ARM.
            s.Do("tap " + Cell + "(11)");
            Assert.Equal(PlayerController.Weapon.ARM, Player.currentWeapon);
            s.Do("tap " + Cell + "(0)");
            Assert.Equal(PlayerController.Weapon.AXE, Player.currentWeapon);
            Assert.Equal("axe", InventoryController.Instance.weaponImg.sprite.name);
            Assert.Equal("axe", GameManager.Instance.btnAction.sprite.name);
            // The four remaining meat are eaten, which empties the stack.
            s.Do(Enumerable.Repeat("tap " + Cell + "(2)", 4).ToArray());
            Assert.Equal(0, Amount(ResType.MEAT_18));
            s.Do("tap " + Cell + "(9)");
            // Tapping timber, which is not a weapon, leaves the axe equipped.
            Assert.Equal(PlayerController.Weapon.AXE, Player.currentWeapon);
        }
    }

    [Fact]
    public void HoldingACellOpensItsInfoToUseOrDrop()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "wait 1.2", Inventory, "hold " + Cell + "(4) 1.1", "show");
            Assert.Contains("PanelItemInfo/Title: 弓\nCanvasGame/PanelPlayerInfo/PanelItemInfo/Amount: 1\nCanvasGame/PanelPlayerInfo/PanelItemInfo/Description: 用弓杀死远处的动物。迅速和有效的。", shown);
            // While the item panel is open, time runs at 0.1; Use closes the panel and restores 1.
            Assert.Equal(0.1f, Time.timeScale);
            s.Do("tap CanvasGame/PanelPlayerInfo/PanelItemInfo/btn_Use");
            Assert.Equal(PlayerController.Weapon.BOW, Player.currentWeapon);
            Assert.False(GameManager.Instance.panelInventoryItemInfo.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            s.Do("hold " + Cell + "(4) 1.1", "tap CanvasGame/PanelPlayerInfo/PanelItemInfo/btn_Drope");
            Assert.Equal(0, Amount(ResType.BOW_02));
            Assert.Equal(PlayerController.Weapon.ARM, Player.currentWeapon);
            // After the bow is dropped, its cell now shows the campfire, so the later items moved
            // up one cell.
            Assert.Contains(Cell + "(4)/Text: 篝火", s.Do("show"));
            // The meat is emptied first, so holding cell (2) and pressing Use must leave meat at 0
            // and still close the panel.
            s.Do(Enumerable.Repeat("tap " + Cell + "(2)", 4).Append("hold " + Cell + "(2) 1.1").Append("tap CanvasGame/PanelPlayerInfo/PanelItemInfo/btn_Use").ToArray());
            Assert.Equal(0, Amount(ResType.MEAT_18));
            Assert.False(GameManager.Instance.panelInventoryItemInfo.activeSelf);
        }
    }

    [Fact]
    public void GatheringATreeGivesWoodFiberGoldAndItComesBack()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "wait 1.2", "face " + Tree, "press Fire1", "wait 0.7", "show");
            // One press plus 0.7 s leaves the tree half used, with a progress fill of 0.50.
            Assert.Contains("CanvasGame/PanelInfoRes/Text: 木材\nCanvasGame/PanelInfoRes/Progress: fill 0.50", shown);
            int shakes = 0;
            // The counter attaches only now, so the shake from the first press is not counted.
            GameManager.Instance.mainCamera.gameObject.AddComponent<ShakeCounter>().onShake = () => shakes++;
            s.Do("press Fire1", "wait 1.5");
            // Starting from 12 timber, the felled tree adds 1 to 3 timber, 1 or 2 fiber and 10 to
            // 25 gold.
            Assert.InRange(Amount(ResType.TIMBER_30), 13, 15);
            Assert.InRange(Amount(ResType.FIBER_08), 1, 2);
            Assert.InRange(Player.player.gold, 10, 25);
            Assert.Equal(1, Player.player.statTreesCut);
            Assert.True(Session.Find(Tree).transform.position.y < -1);
            // The tree sinks below -1, the camera shakes exactly once and the tree's Shaker child
            // is removed.
            Assert.Equal(1, shakes);
            Assert.Null(Session.Find(Tree + "/Shaker"));
            s.Do("wait 300");
            // After 300 s the camera is back at its rest offset and the tree is back at its place,
            // with a use count of 4.
            Assert.Equal(new Vector3(0, 0.6f, 0), GameManager.Instance.mainCamera.transform.localPosition);
            Assert.Equal(new Vector3(0, 0, 2), Session.Find(Tree).transform.position);
            Assert.Equal(4, Session.Find(Tree).GetComponent<Res>().useCountToDestroy);
        }
    }

    [Fact]
    public void MiningAStoneGivesStoneGoldAndItRecovers()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "face Island(Clone)/Stones/Stone (0)", "press Fire1", "wait 0.7", "press Fire1", "wait 1");
            Assert.InRange(Amount(ResType.STONE_26), 11, 13);
            Assert.Equal(1, Player.player.statOreMined);
            Res stone = Session.Find("Island(Clone)/Stones/Stone (0)").GetComponent<Res>();
            // A mined stone turns its Res off, and it comes back on within 300 s.
            Assert.False(stone.enabled);
            s.Do("wait 300");
            Assert.True(stone.enabled);
        }
    }

    [Fact]
    public void GoldShowsCommasAndEachFiveHundredIsALevel()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2");
            Player.AddGold(1234);
            string shown = s.Do("wait 1", "show", "wait 2", "show");
            string[] screens = shown.Split("scene game");
            // Formats 1234 with a thousands comma.
            Assert.Equal("1,234", Player.txtGold.text);
            Assert.Contains("CanvasLvlUp/PanelLvlUp/Text: 升级!\nCanvasLvlUp/PanelLvlUp/txtLvl: 2", screens[1]);
            // The level-up panel shows level 2 one second after the gold is added and is gone two
            // seconds later.
            Assert.DoesNotContain("CanvasLvlUp", screens[2]);
        }
    }

    [Fact]
    public void CraftingTakesTheIngredientsAndAddsTheResult()
    {
        using (Session s = Session.NewGame())
        {
            string shown = s.Start("game", "wait 1.2", "tap CanvasGame/btnCraft", "tap CanvasGame/PanelCraft/houseBtn", "tap CanvasGame/PanelCraft/PanelSlots/slot (1)", "show",
                "show CanvasGame/PanelCraft/PanelRecipe2/btnCraft", "tap CanvasGame/PanelCraft/PanelRecipe2/btnCraftCancel", "tap CanvasGame/PanelCraft/toolsBtn",
                "tap CanvasGame/PanelCraft/PanelSlots/slot (0)", "show", "tap CanvasGame/PanelCraft/PanelRecipe2/btnCraft", "show");
            Assert.Contains("PanelRecipe2/rec (1)/Text: 纤维素", shown);
            // In the house recipe opened first, the craft button shows as a grey blank at half
            // alpha.
            Assert.Contains("Image blank enabled True color RGBA(0.50, 0.50, 0.50, 0.50)", shown);
            Assert.Contains("PanelRecipe2/result/Text: 锥子", shown);
            Assert.Contains("PanelRecipe2/Info: 采摘可以让你快速地砍伐树木和开采矿石，也比手工狩猎好。", shown);
            Assert.Contains("CanvasGame/PanelCraft/PanelProgress/Text: 制作中", shown);
            s.Do("wait 0.5");
            // The pick costs 3 timber and 3 stone (12 to 9 timber, stone ending at 7); it is done
            // within 0.5 s, counts as one crafted item and brings the slot list back.
            Assert.Equal(new[] { 1, 9, 7 }, new[] { Amount(ResType.PICK_21), Amount(ResType.TIMBER_30), Amount(ResType.STONE_26) });
            Assert.Equal(1, Player.player.statCraftedItems);
            Assert.True(GameManager.Instance.panelSlots.activeSelf);
        }
    }

    [Fact]
    public void BuildModePlacesTheItemOnTheGround()
    {
        using (Session s = Session.NewGame())
        {
            // The axe is equipped first, then the campfire in cell (5) enters build mode, whose
            // ghost follows the point being faced.
            s.Start("game", "wait 1.2", Inventory, "tap " + Cell + "(0)", "tap CanvasGame/btnAvatar", Inventory, "tap " + Cell + "(5)", "face Island(Clone)/Clearing", "wait 0.2");
            GameObject ghost = Session.Find("CAMPFIRE ghost(Clone)");
            Assert.Equal(new Vector3(0, 0, -4), ghost.transform.position);
            s.Do("face Island(Clone)/Stones/Stone (0)", "wait 0.2");
            // Facing the stone turns the ghost to a yaw of 90 degrees.
            Assert.Equal(90f, ghost.transform.eulerAngles.y, 2);
            s.Do("face Island(Clone)/Clearing", "wait 0.2", "press Fire1", "wait 0.2");
            Assert.Equal(new Vector3(0, 0, -4), Session.Find("CAMPFIRE(Clone)").transform.position);
            Assert.Null(Session.Find("CAMPFIRE ghost(Clone)"));
            // Placing the campfire builds it where the ghost stood, removes the ghost, takes one
            // of the three campfires and returns to the axe.
            Assert.Equal(2, Amount(ResType.CAMPFIRE_04));
            Assert.Equal(PlayerController.Weapon.AXE, Player.currentWeapon);
        }
    }

    [Fact]
    public void SaveAndContinueRestoreBuildingsProfileAndItems()
    {
        using (Session s = Session.NewGame())
        {
            string saved = s.Run("game", "wait 1.2", Inventory, "tap " + Cell + "(1)", BuildOnClearing, "face " + Tree, "press Fire1", "wait 0.7", "press Fire1", "wait 1",
                "tap CanvasGame/btnPause", "wait 1", "tap CanvasPause/PanelPause/btnSave", "show");
            Assert.Contains("CanvasPause/PanelPause/saved_back/lbl_saved: 保存!", saved);
            Assert.Equal("1", s.Pref("int", "haveSave"));
            int gold = Player.player.gold;
            // Continue from the menu must bring back the bed at the clearing, the gold, the tree
            // count and the player at (0, 1, 0).
            string shown = s.Run("menu", MenuTests.ToLoadSave, "tap Canvas/PanelLOADSAVE/btnLOAD", "wait 1", "show BED(Clone)");
            Assert.Contains("BED(Clone): active position (0.00, 0.00, -4.00)", shown);
            Assert.Equal(gold, Player.player.gold);
            Assert.Equal(1, Player.player.statTreesCut);
            Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
            // Two beds are left after one of the three is built, and three more are counted after
            // loading.
            Assert.Equal(2 + 3, Amount(ResType.BED_01));
        }
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeOrLeave()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "tap CanvasGame/btnPause", "wait 0.3");
            Assert.True(GameManager.Instance.canvasPause.enabled);
            // Just after the pause tap the canvas is up but time still runs; it stops only after a
            // further 0.5 s.
            Assert.Equal(1f, Time.timeScale);
            s.Do("wait 0.5");
            Assert.Equal(0f, Time.timeScale);
            s.Do("tap CanvasPause/PanelPause/btnResume");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameManager.Instance.canvasPause.enabled);
            // Resuming within 0.2 s of pausing must also cancel the delayed stop, so time is still
            // at 1 a second later.
            s.Do("tap CanvasGame/btnPause", "wait 0.2", "tap CanvasPause/PanelPause/btnResume", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("scene menu", s.Do("tap CanvasGame/btnPause", "tap CanvasPause/PanelPause/btnMenu", "show"));
            // Going to the menu, starting a new game and then replaying must end in the game scene
            // with a single GameManager root.
            Assert.Contains("scene game", s.Do(MenuTests.ToLoadSave, "tap Canvas/PanelLOADSAVE/btnNEWGAME", "wait 1", "tap CanvasGame/btnPause", "wait 1", "tap CanvasPause/PanelPause/btnReplay", "show"));
            Assert.Single(Engine.Roots().FindAll(g => g.name == "GameManager"));
        }
    }

    [Fact]
    public void BodyDrainsAndRecovers()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "axis Vertical 1", "wait 1");
            Assert.True(Player.player.energy < 1);
            float walked = Player.player.statWalked;
            s.Do("axis Vertical 0", "wait 2");
            Assert.Equal(1f, Player.player.energy, 2);
            // One second of walking covers about 4 units, the stub controller's ForwardSpeed of 4
            // times 1 s.
            Assert.InRange(walked, 3.5f, 4.5f);
            s.Do("press Jump", "wait 0.1");
            Assert.Equal(0.9f, Player.player.energy, 1);
            // A jump costs about 0.1 energy and greys the jump button's frame until it turns white
            // again 3 s later.
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Player.btnJump.transform.parent.GetComponent<UnityEngine.UI.Image>().color);
            s.Do("press Shift", "axis Vertical 1", "wait 1", "axis Vertical 0");
            // Running for 1 s covers about 8 units, 4 times the stub's RunMultiplier of 2.
            Assert.InRange(Player.player.statWalked - walked, 7, 9);
            s.Do("wait 3");
            Assert.Equal(Color.white, Player.btnJump.transform.parent.GetComponent<UnityEngine.UI.Image>().color);
            Player.player.food = 0.005f;
            float hp = Player.player.hp;
            s.Do("wait 4");
            Assert.Equal(0f, Player.player.food);
            // Once food reaches 0, the test expects hp to have dropped by hungerSpeed / 2 after 4
            // s.
            Assert.Equal(hp - Player.hungerSpeed / 2, Player.player.hp, 3);
        }
    }

    [Fact]
    public void SurroundingsTurnTheDayAndTheWind()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2");
            WeatherController weather = Player.weatherController;
            float hour = weather.hour;
            Quaternion sun = weather.sun.transform.rotation;
            AudioSource wind = Session.Find("Wind").GetComponent<AudioSource>();
            bool windHeard = false;
            // Waits in 5 s steps, at most 60 times or 300 s, until the wind source is enabled and
            // audible.
            for (int i = 0; i < 60 && !windHeard; i++) { s.Do("wait 5"); windHeard = wind.enabled && wind.volume > 0; }
            Assert.True(windHeard);
            Assert.NotEqual(hour, weather.hour);
            Assert.True(Quaternion.Angle(sun, weather.sun.transform.rotation) > 1);
            Assert.True(Player.player.statTimerH > 1);
        }
    }

    [Fact]
    public void AutoAddPutsACopyUnderEachChild()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game");
            AutoAdd trees = Session.Find("Island(Clone)/Trees").GetComponent<AutoAdd>();
            trees.AddPrefab();
            // After AddPrefab, every child of Trees must have exactly two children of its own.
            Assert.All(Enumerable.Range(0, trees.transform.childCount), i => Assert.Equal(2, trees.transform.GetChild(i).childCount));
        }
    }
}

/// <summary>Counts the camera shakes that GameManager starts.</summary>
public class ShakeCounter : MonoBehaviour
{
    /// <summary>
    /// Called once each time the camera leaves its rest position.
    /// </summary>
    public System.Action onShake;
    bool shaking;
    void LateUpdate()
    {
        // (0, 0.6, 0) is the camera's rest offset, the same one the tree test expects after the
        // shake.
        bool moved = transform.localPosition != new Vector3(0, 0.6f, 0);
        // Fires only when the camera moves away from rest, so a shake lasting many frames counts
        // once.
        if (moved && !shaking) onShake();
        shaking = moved;
    }
}
