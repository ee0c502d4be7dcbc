/*
 * Plays short scripted new-game sessions through Session, then checks that the game refused an
 * action: inventory counts, player stats and scene objects must stay as they were.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The game's rules and refusals that the jobs rest on.</summary>
public class GameRuleTests
{

    [Fact]
    public void ARecipeTheInventoryCannotPayHasNoCraft()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "tap CanvasGame/btnCraft", "tap CanvasGame/PanelCraft/houseBtn", "tap CanvasGame/PanelCraft/PanelSlots/slot (6)",
                "tap CanvasGame/PanelCraft/PanelRecipe3/btnCraft", "wait 1");
            // The table count stays at 0 and timber at its starting 12, so the refused craft took
            // nothing and counted nothing.
            Assert.Equal(0, Amount(ResType.TABLE_29));
            Assert.Equal(12, Amount(ResType.TIMBER_30));
            Assert.Equal(0, Player.player.statCraftedItems);
        }
    }

    [Fact]
    public void ADeadAnimalIgnoresDamageAndAPassiveOneStaysPut()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "face Animals/Deer", "axis Vertical 1", "wait 1.6", "axis Vertical 0", "wait 5");
            Bot deer = Session.Find("Animals/Deer").GetComponent<Bot>();
            // The deer is still at its place and the player's hp is full, so it neither moved nor
            // attacked.
            Assert.Equal(new Vector3(-3, 0, -8), deer.transform.position);
            Assert.Equal(1f, Player.player.hp);
            deer.Damage(20);
            deer.Damage(20);
            // Two hits of 20 must add only one kill and one Meat(Clone); a second death would add
            // to both.
            Assert.Equal(-10, deer.health);
            Assert.Equal(1, Player.player.statKilled);
            Assert.Single(Engine.Roots().FindAll(g => g.name == "Meat(Clone)"));
        }
    }

    [Fact]
    public void HoldingAnEmptyCellOpensNothing()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", Inventory, "hold CanvasGame/PanelPlayerInfo/PanelInventory/cell (11) 1.1");
            // Holding a filled cell opens this panel and sets time to 0.1 (see GameTests), so an
            // empty cell must do neither.
            Assert.False(GameManager.Instance.panelInventoryItemInfo.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void WithoutEnergyTheActionDoesNothing()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", "face Island(Clone)/Trees/Holder (0)/Tree(Clone)");
            // Stops energy from refilling between the checks.
            Player.recoverySpeed = 0;
            s.Do("press Fire1", "press Fire1", "wait 0.6");
            Assert.Equal(0.98f, Player.player.energy, 3);
            // This is too little for another action, so the press must leave the tree's use count
            // at 2.
            Player.player.energy = 0.01f;
            s.Do("press Fire1", "wait 0.5");
            Assert.Equal(2, Session.Find("Island(Clone)/Trees/Holder (0)/Tree(Clone)").GetComponent<Res>().useCountToDestroy);
        }
    }

    [Fact]
    public void ABedIsNotPlacedInTheAir()
    {
        using (Session s = Session.NewGame())
        {
            s.Start("game", "wait 1.2", Inventory, "tap CanvasGame/PanelPlayerInfo/PanelInventory/cell (1)", "face Island(Clone)/Water", "wait 0.2", "press Fire1", "wait 0.2");
            Assert.Null(Session.Find("BED(Clone)"));
            // Facing water, nothing is built, all three starter beds remain and the ghost stays in
            // the scene.
            Assert.Equal(3, Amount(ResType.BED_01));
            Assert.NotNull(Session.Find("BED ghost(Clone)"));
        }
    }
}
