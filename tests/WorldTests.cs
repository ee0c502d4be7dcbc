/*
 * Plays scripted stretches of the game scene from new game preferences and checks sleeping, the
 * boat, fishing, melee and bow combat, an aggressive wolf and a campfire that drives it off. Start
 * keeps the program running, so each test mixes further Do commands with direct reads of live
 * objects such as the player, the inventory and animal state. Session's shared command strings
 * open the inventory, pick a cell and place the chosen building.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class WorldTests
{

    static Bot Animal(string name) { return Session.Find("Animals/" + name).GetComponent<Bot>(); }

    [Fact]
    public void SleepingInABedSkipsTheNight()
    {
        using (Session s = Session.NewGame())
        {
            // The item in cell (1) is built on the clearing, then walking forward for a second
            // brings the player to it so the use button shows.
            s.Start("game", "wait 1.2", Inventory, "tap " + Cell + "(1)", BuildOnClearing, "axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.True(GameManager.Instance.useButtonObject.activeSelf);
            // The hour is set straight to 23 so the bed is used at night.
            Player.weatherController.hour = 23;
            string shown = s.Do("tap CanvasControllers/btnUse", "wait 1", "show");
            // One second of sleep moves the hour to between 7 and 7.5, skipping the night instead
            // of waiting it out.
            Assert.InRange(Player.weatherController.hour, 7, 7.5f);
            Assert.True(GameManager.Instance.sndSleep.isPlaying);
            Assert.DoesNotContain("CanvasGame", shown);
            Assert.Contains("ShowNow", shown);
            Assert.Contains("CanvasGame", s.Do("wait 8", "show"));
            // Backing off for a second leaves the bed's reach and hides the use button.
            s.Do("axis Vertical -1", "wait 1", "axis Vertical 0");
            Assert.False(GameManager.Instance.useButtonObject.activeSelf);
        }
    }

    [Fact]
    public void TheBoatSeatsTheDriverAndJumpLeavesIt()
    {
        using (Session s = Session.NewGame())
        {
            // Walking 2.5 seconds at the boat boards it, parenting the player to the boat.
            s.Start("game", "wait 1.2", "face Island(Clone)/Boat", "axis Vertical 1", "wait 2.5", "axis Vertical 0");
            Transform boat = Session.Find("Island(Clone)/Boat").transform;
            Assert.Equal(boat, Player.transform.parent);
            Assert.True(Player.RFPCscr.in_boat);
            Vector3 start = boat.position;
            s.Do("axis Vertical 1", "axis Horizontal 1", "wait 2", "axis Vertical 0", "axis Horizontal 0");
            Assert.True(Vector3.Distance(start, boat.position) > 1);
            Assert.True(boat.eulerAngles.y > 10);
            // The seated player sits exactly 1.25 units above the boat's origin after it moves and
            // turns.
            Assert.Equal(boat.position + new Vector3(0, 1.25f, 0), Player.transform.position);
            s.Do("press Jump");
            Assert.Null(Player.transform.parent);
            Assert.False(Player.RFPCscr.in_boat);
        }
    }

    [Fact]
    public void FishingNeedsWaterAndThenCatchesOrNot()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2");
            // The fishing item is added directly, then chosen from cell (10); the first cast away
            // from water gives only a message.
            InventoryController.Instance.AddItem(ResType.FISH_POD_10, 1);
            s.Do("wait 40", Inventory, "tap " + Cell + "(10)", "tap CanvasGame/btnAvatar", "press Fire1", "wait 0.2");
            Assert.Equal(PlayerController.Weapon.FISHPOLE, Player.currentWeapon);
            Assert.Contains("msg (0): 没有水...", s.Do("wait 0.5", "show"));
            s.Do("face Island(Clone)/Water", "axis Vertical 1", "wait 2.5", "axis Vertical 0");
            string caught = "";
            // Six casts of 1.6 seconds each are gathered so both a catch and a miss appear in
            // message slots 0 to 2.
            for (int i = 0; i < 6; i++) caught += s.Do("press Fire1", "wait 1.6", "show");
            Assert.Matches("msg \\([0-2]\\): \\+ 1 鱼", caught);
            Assert.Matches("msg \\([0-2]\\): 运气不好", caught);
            Assert.Contains(InventoryController.Instance.playerItems, i => i.resType == ResType.FISH_09);
        }
    }

    [Fact]
    public void FightingKillsAnAnimalThatLeavesMeat()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "face Animals/Deer", "axis Vertical 1", "wait 1.6", "axis Vertical 0", "face Animals/Deer", "press Fire1", "wait 0.6");
            // One hit leaves the health bar at 0.8, so five hits in all kill the deer; the loop
            // supplies the other four.
            Assert.Equal(0.8f, Animal("Deer").GetComponentInChildren<AlignToplayer>().bar.fillAmount, 3);
            for (int i = 0; i < 4; i++) s.Do("press Fire1", "wait 0.6");
            // currentState is a private field of BotSM, read by reflection.
            Assert.IsType<BotDeathState>(typeof(BotSM).GetField("currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Animal("Deer")));
            Assert.Equal(1, Player.player.statKilled);
            Assert.Equal(new Vector3(-3, 0, -8), Session.Find("Meat(Clone)").transform.position);
            s.Do("wait 3");
            Assert.Null(Session.Find("Animals/Deer"));
        }
    }

    [Fact]
    public void TheBowsArrowFliesAndSticksInTheAnimal()
    {
        using (Session s = Session.NewGame())
        {
            // Cell (4) holds the bow; 0.05 seconds after the shot the arrow has not yet hit, so
            // the deer still has 6 health.
            s.Start("game", "wait 1.2", Inventory, "tap " + Cell + "(4)", "tap CanvasGame/btnAvatar", "face Animals/Deer", "press Fire1", "wait 0.05");
            Bot deer = Animal("Deer");
            Assert.Equal(6, deer.health);
            s.Do("wait 0.5");
            Assert.True(deer.health < 0);
            // The arrow stays as a child of the deer with speed 0 and its trail off.
            Arrow arrow = deer.GetComponentInChildren<Arrow>();
            Assert.Equal(0, arrow.speed);
            Assert.False(arrow.GetComponent<TrailRenderer>().enabled);
        }
    }

    [Fact]
    public void AnAggressiveAnimalComesAndStrikesUntilThePlayerDies()
    {
        using (Session s = Session.NewGame())
        {
            // After 6.2 seconds the wolf stands at its start, (0, 0, -40).
            s.Start("game", "wait 1.2", "wait 5");
            Bot wolf = Animal("Wolf");
            Assert.Equal(new Vector3(0, 0, -40), wolf.transform.position);
            s.Do("face Animals/Wolf", "axis Vertical 1", "wait 7", "axis Vertical 0", "wait 6");
            Assert.True(wolf.transform.position.z > -30);
            Assert.True(Player.player.hp < 1);
            // Polls in half second steps, at most 40 times, until hp drops under 0.5, where the
            // heartbeat plays while the player still lives.
            for (int i = 0; i < 40 && Player.player.hp >= 0.5f; i++) s.Do("wait 0.5");
            Assert.True(Player.player.hp > 0 && Player.player.hp < 0.5f);
            Assert.True(GameManager.Instance.sndHeartbeat.isPlaying);
            string shown = s.Do("wait 30", "show");
            Assert.Contains("CanvasDie/PanelPause/Text: 你死了!", shown);
            // The death panel sets the time scale to 0, pausing the game.
            Assert.Equal(0f, Time.timeScale);
        }
    }

    [Fact]
    public void ACampfireMakesAnAnimalFleeAndStopAttacking()
    {
        using (Session s = Session.NewGame())
        {
            // Cell (5) is built on the clearing, then walking 6.5 seconds toward the wolf moves it
            // off its start line.
            s.Start("game", "wait 1.2", Inventory, "tap " + Cell + "(5)", BuildOnClearing, "face Animals/Wolf", "axis Vertical 1", "wait 6.5", "axis Vertical 0", "wait 1");
            Bot wolf = Animal("Wolf");
            Assert.True(wolf.transform.position.z > -39);
            // Backing toward the fire and waiting draws the wolf near it, where it stops being
            // aggressive.
            s.Do("axis Vertical -1", "wait 5.5", "axis Vertical 0", "wait 12");
            Assert.False(wolf.isAgressive);
            float hp = Player.player.hp;
            float z = wolf.transform.position.z;
            // Over five more seconds neither the player's hp nor the wolf's z changes, and the
            // wolf stays over 5 units from the fire.
            s.Do("wait 5");
            Assert.Equal(hp, Player.player.hp);
            Assert.Equal(z, wolf.transform.position.z);
            Assert.True(Vector3.Distance(wolf.transform.position, Session.Find("CAMPFIRE(Clone)").transform.position) > 5);
        }
    }
}
