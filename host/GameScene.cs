// The game scene's builder: the world (the island prefab, the player, the animals, the boat, the
// day), the interface with every child name that the game's scripts look up, the buttons wired as
// the scene wires them, and the data (resources and recipes) that the scene holds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Build is the only public method, and every other method here is a helper that Build reaches
/// directly or through Resources, Island, Player and Interface. Together they fill the fields of
/// GameManager, ResourceManager, InventoryController, PlayerController and the other components in
/// a single pass.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Each number is used twice: as an object's layer (the player body and each animal), and
    /// shifted into a mask (1 &lt;&lt; 10 = 1024 for animals, 1 &lt;&lt; 11 = 2048 for the player).
    /// Changing a constant keeps the layer and its mask in step.
    /// </summary>
    const int AnimalLayer = 10, PlayerLayer = 11;

    /// <summary>
    /// The sprite carries nothing but its name, and that name is what Program.ShowObject prints for
    /// an image. Resource icons pass the lowercased item name, so "FISH POD" gives a sprite named
    /// "fish pod".
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Each call makes one named child under the parent, so a sound can be reached by a path such
    /// as "Sounds/Eat".
    /// </summary>
    static AudioSource Sound(string name, Transform parent) { return Make.Add<AudioSource>(name, parent); }

    // A solid thing of the world: a box collider and a renderer, tagged and placed.
    static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        // The collider is fetched from this object straight after, so the object must carry the
        // BoxCollider and MeshRenderer that are requested here.
        GameObject o = Make.Obj(name, parent, typeof(MeshRenderer), typeof(BoxCollider));
        o.transform.localPosition = position;
        o.GetComponent<BoxCollider>().size = size;
        // Raising the centre by half the height makes the box start at the object's origin rather
        // than straddle it. The tree (height 6) spans y 0 to 6, and the ground (height 1, placed
        // at y -1) spans y -1 to 0, so its top is at y 0.
        o.GetComponent<BoxCollider>().center = new Vector3(0, size.y / 2, 0);
        o.tag = tag;
        return o;
    }

    /// <summary>
    /// Callers pass the values in the order uses, then minimum, then maximum. A tree passes 4, 1,
    /// 3, a stone 3, 1, 3, meat 1, 1, 2, and every building 3, 1, 1.
    /// </summary>
    static Res AddRes(GameObject o, ResType type, int uses, int min, int max)
    {
        Res res = o.AddComponent<Res>();
        res.resType = type;
        res.useCountMax = uses;
        res.amountMin = min;
        res.amountMax = max;
        return res;
    }

    static GameObject Trigger(string name, Transform parent, Vector3 size)
    {
        // Unlike Solid, this leaves the box centred on the object, so it reaches half its size
        // below the object's position as well as above it. A trigger collider reports overlaps and
        // does not block movement.
        GameObject o = Make.Obj(name, parent, typeof(BoxCollider));
        o.GetComponent<BoxCollider>().isTrigger = true;
        o.GetComponent<BoxCollider>().size = size;
        return o;
    }

    public static void Build()
    {
        // These managers have no parent, so Program.Find reaches each of them by its name alone.
        GameManager gm = Make.Add<GameManager>("GameManager", null);
        ResourceManager rm = Make.Add<ResourceManager>("ResourceManager", null);
        InventoryController inventory = Make.Add<InventoryController>("InventoryController", null);
        // The player's items start as an empty list rather than null.
        inventory.playerItems = new List<Item>();
        gm.botController = Make.Add<BotController>("BotController", null);
        Make.Add<AdShow>("GMHZ_Show", null);

        // The "Sounds" root only groups the fourteen sources below, and each source is stored in
        // its own GameManager field.
        Transform sounds = Make.Obj("Sounds", null).transform;
        gm.sndFX = Sound("FX", sounds); gm.sndEvent = Sound("Event", sounds); gm.sndCraft = Sound("Craft", sounds);
        gm.sndHeartbeat = Sound("Heartbeat", sounds); gm.sndGetCoins = Sound("GetCoins", sounds); gm.sndEat = Sound("Eat", sounds);
        gm.sndHit = Sound("Hit", sounds); gm.sndDie = Sound("Die", sounds); gm.sndSleep = Sound("Sleep", sounds);
        gm.sndJump = Sound("Jump", sounds); gm.sndCutTree = Sound("CutTree", sounds); gm.sndMine = Sound("Mine", sounds);
        gm.sndPunch = Sound("Punch", sounds); gm.sndLvlUp = Sound("LvlUp", sounds);
        Wind wind = Make.Add<Wind>("Wind", null);
        wind.gameObject.AddComponent<AudioSource>().enabled = false;
        wind.timeDelay = 20;

        WeatherController weather = Make.Add<WeatherController>("Weather", null);
        // The sun is a child of the weather object, at the path "Weather/Sun".
        weather.sun = Make.Add<Light>("Sun", weather.transform);
        gm.default_start_position = Make.Obj("StartPosition", null).transform;
        // This is the same point, (0, 1, 0), at which Player places the body.
        gm.default_start_position.position = new Vector3(0, 1, 0);
        gm.mapCamera = Make.Add<Camera>("MapCamera", null);
        // Placed 150 units above the origin and pitched 90 degrees, the map camera looks straight
        // down on the island.
        gm.mapCamera.transform.position = new Vector3(0, 150, 0);
        gm.mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // With a target texture set, the camera draws into this 256 by 256 texture instead of the
        // screen.
        gm.mapCamera.targetTexture = new RenderTexture(256, 256);

        // The order of these calls matters. The weather exists before Player needs it, and Player
        // must run before Interface, which writes the player's bar, label and button fields.
        Resources(rm);
        gm.island = Island();
        // The health bar is kept as a prefab for bots rather than placed in the scene.
        gm.botHealthBarPrefab = HealthBar();
        PlayerController player = Player(gm, weather);
        Interface(gm, rm, inventory, player);
        Animals();
    }

    static void Resources(ResourceManager rm)
    {
        // The emptyCell sprite is named "empty".
        rm.emptyCell = Art("empty");
        List<ResourceItem> items = new List<ResourceItem>();
        // idKey is the enum name, so FISH_09 gives "FISH_09". The param value is 0 for every kind
        // except FOOD, where it is 15 for fish, 50 for the health potion and 20 for meat.
        Action<ResType, string, ItemType, int, string> add = (type, name, kind, param, description) =>
            items.Add(new ResourceItem { resType = type, idKey = type.ToString(), name = name, itemType = kind, param = param, description = description, icon = Art(name.ToLower()) });
        // The 23 entries below form rm.resources in this order. Seven of them are BUILDING items,
        // which the loop below gives prefabs.
        add(ResType.AXE_00, "AXE", ItemType.WEAPON, 0, "Good to chop trees and chop animals. You can shave yourself with this knife.");
        add(ResType.BED_01, "BED", ItemType.BUILDING, 0, "You need a bed to rest during the night.");
        add(ResType.BOW_02, "BOW", ItemType.WEAPON, 0, "Use bow to kill animals on a distance. Quickly and effective.");
        add(ResType.BOX_03, "BOX", ItemType.BUILDING, 0, "Box is a good place to keep staff that you need to remove from your inventory.");
        add(ResType.CAMPFIRE_04, "CAMPFIRE", ItemType.BUILDING, 0, "Use campfire to guard your night time, campfire scare away all animals.");
        add(ResType.COAL_06, "COAL", ItemType.RESOURCE, 0, "Find and mine coal. ");
        add(ResType.FIBER_08, "FIBER", ItemType.RESOURCE, 0, "Chop trees to get fyber.");
        add(ResType.FISH_09, "FISH", ItemType.FOOD, 15, "Use fishing pole to get fish. You can eat this to increase your fullness rate.");
        add(ResType.FISH_POD_10, "FISH POD", ItemType.WEAPON, 0, "Use fishing pole to fish. There are tons of fish around the island, quick food.");
        add(ResType.FLINT_11, "FLINT", ItemType.RESOURCE, 0, "Find and mine flint.");
        add(ResType.FLOOR_12, "FLOOR", ItemType.BUILDING, 0, "Lay down on the basement to build comfort house.");
        add(ResType.HEALTH_POTION_15, "HEALTH POTION", ItemType.FOOD, 50, "Use it to increase your health rate quickly. You need to carry some of it.");
        add(ResType.KNIFE_16, "KNIFE", ItemType.WEAPON, 0, "Knife is a good and reliable weapon.");
        add(ResType.MEAT_18, "MEAT", ItemType.FOOD, 20, "Kill animals to get meat. You can eat this to increase your fullness rate.");
        add(ResType.MEDIUM_TABLE_19, "MEDIUM TABLE", ItemType.BUILDING, 0, "Good table for medium sized rooms.");
        add(ResType.PICK_21, "PICK", ItemType.WEAPON, 0, "Pick allows you to quickly cut trees and mine ore. It also better than hands in hunting.");
        add(ResType.SMALL_TABLE_24, "SMALL TABLE", ItemType.BUILDING, 0, "Good table if you don’t have too much free space.");
        add(ResType.STONE_26, "STONE", ItemType.RESOURCE, 0, "Find and mine stone.");
        add(ResType.SUNFLOWER_SEED_27, "SUNFLOWER SEED", ItemType.RESOURCE, 0, "Use sunflower seed to grow your sunflowers.");
        add(ResType.SWORD_28, "SPEAR", ItemType.WEAPON, 0, "Perfect weapon for killing your enemies. Very effective and durable.");
        add(ResType.TABLE_29, "TABLE", ItemType.BUILDING, 0, "Good table for many good deeds.");
        add(ResType.TIMBER_30, "WOOD", ItemType.RESOURCE, 0, "Chop trees to get timber.");
        add(ResType.MINT_34, "MINT", ItemType.RESOURCE, 0, "Find and pickup mint.");
        // The array is complete before the loop and before GetResourceItem is called, so both work
        // on every entry.
        rm.resources = items.ToArray();

        // Building items: the placed object (tagged Res, so saves keep it) and its build-mode ghost.
        foreach (ResourceItem item in rm.resources)
        {
            // Only the seven BUILDING items get prefabs in this loop. Meat gets its prefab after
            // the loop, and the other kinds get none in this file.
            if (item.itemType != ItemType.BUILDING) continue;
            // Every building has the same footprint: 1.5 by 1.5 across and 1 unit high, resting on
            // its origin.
            GameObject placed = Solid(item.name, null, Vector3.zero, new Vector3(1.5f, 1, 1.5f), "Res");
            AddRes(placed, item.resType, 3, 1, 1);
            // Because the bed's "Use" trigger is made by Trigger, it is centred on the bed. It
            // reaches 1.5 units to each side and from 1 below to 1 above the bed's origin.
            if (item.resType == ResType.BED_01) Trigger("Use", placed.transform, new Vector3(3, 2, 3)).AddComponent<Bed>();
            if (item.resType == ResType.CAMPFIRE_04)
            {
                // The campfire's reach is a sphere trigger of radius 6 on a child named "Fire".
                // The Campfire component sits on that same child, so it gets that sphere's trigger
                // messages.
                SphereCollider reach = Make.Add<SphereCollider>("Fire", placed.transform);
                reach.isTrigger = true;
                reach.radius = 6;
                reach.gameObject.AddComponent<Campfire>();
            }
            item.prefab = Engine.MakePrefab(placed);
            // The ghost is a separate object built with only a MeshRenderer requested. It has no
            // collider and no Res, unlike the placed object.
            item.prefabBuildMode = Engine.MakePrefab(Make.Obj(item.name + " ghost", null, typeof(MeshRenderer)));
        }
        // Meat is not a BUILDING item, so it is built here, half by half a unit across and 0.3
        // high, with a single use that gives 1 to 2 pieces.
        GameObject meat = Solid("Meat", null, Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f), "Res");
        AddRes(meat, ResType.MEAT_18, 1, 1, 2);
        rm.GetResourceItem(ResType.MEAT_18).prefab = Engine.MakePrefab(meat);

        // The arguments after the result alternate an ingredient type and its count. Every recipe
        // here has two or three ingredients, the numbers that Craft's PanelRecipe2 and
        // PanelRecipe3 provide buttons for.
        rm.recipiesTools = new[] { Recipe(ResType.PICK_21, ResType.TIMBER_30, 3, ResType.STONE_26, 3), Recipe(ResType.FISH_POD_10, ResType.TIMBER_30, 2, ResType.FIBER_08, 2),
            Recipe(ResType.AXE_00, ResType.TIMBER_30, 2, ResType.STONE_26, 2, ResType.FIBER_08, 1) };
        rm.recipiesWeapons = new[] { Recipe(ResType.KNIFE_16, ResType.STONE_26, 2, ResType.TIMBER_30, 1), Recipe(ResType.BOW_02, ResType.TIMBER_30, 3, ResType.FIBER_08, 3),
            Recipe(ResType.SWORD_28, ResType.TIMBER_30, 2, ResType.STONE_26, 5, ResType.FIBER_08, 2) };
        // The potion is the only recipe that takes a FOOD item, meat; every other recipe uses
        // timber, stone or fiber.
        rm.recipiesPotions = new[] { Recipe(ResType.HEALTH_POTION_15, ResType.MEAT_18, 2, ResType.FIBER_08, 1) };
        rm.recipiesHouse = new[] { Recipe(ResType.CAMPFIRE_04, ResType.TIMBER_30, 3, ResType.STONE_26, 2), Recipe(ResType.BED_01, ResType.TIMBER_30, 5, ResType.FIBER_08, 3),
            Recipe(ResType.FLOOR_12, ResType.TIMBER_30, 4, ResType.STONE_26, 1), Recipe(ResType.BOX_03, ResType.TIMBER_30, 4, ResType.FIBER_08, 1),
            Recipe(ResType.SMALL_TABLE_24, ResType.TIMBER_30, 3, ResType.FIBER_08, 1), Recipe(ResType.MEDIUM_TABLE_19, ResType.TIMBER_30, 4, ResType.FIBER_08, 2),
            Recipe(ResType.TABLE_29, ResType.TIMBER_30, 6, ResType.STONE_26, 2, ResType.FIBER_08, 2) };
    }

    static Recipe Recipe(ResType result, params object[] ingredients)
    {
        // The pairs are read by integer division, so an odd last argument is dropped. For example,
        // Recipe(PICK_21, TIMBER_30, 3, STONE_26, 3) has 4 arguments and gives 2 items, timber × 3
        // and stone × 3, with one pick as the result.
        RecItem[] items = new RecItem[ingredients.Length / 2];
        // The casts unbox, so each count must be a boxed int and each type a ResType; anything
        // else throws when the scene is built.
        for (int i = 0; i < items.Length; i++) items[i] = new RecItem { itemType = (ResType)ingredients[2 * i], itemNum = (int)ingredients[2 * i + 1] };
        return new Recipe { items = items, result = new Item(result, 1) };
    }

    // The island: the ground, trees in their holders (filled by AutoAdd), stones, the water, a
    // clearing to build on and the boat.
    static GameObject Island()
    {
        // The island is assembled at the root and handed back as a prefab, which Build stores in
        // gm.island.
        GameObject island = Make.Obj("Island", null);
        // The ground is 400 by 400 and tagged "Ground"; as Solid places it, its top surface lies
        // at y 0.
        Solid("Ground", island.transform, new Vector3(0, -1, 0), new Vector3(400, 1, 400), "Ground");

        // The tree is a template outside the island. Only its prefab, given to AutoAdd, fills the
        // holders.
        GameObject tree = Solid("Tree", null, Vector3.zero, new Vector3(1, 6, 1), "Res");
        AddRes(tree, ResType.TIMBER_30, 4, 1, 3);
        // While a rigidbody is kinematic, gravity and forces do not move it, so the tree stands
        // until that flag is cleared.
        tree.AddComponent<Rigidbody>().isKinematic = true;
        tree.AddComponent<AudioSource>();
        // One unit up the trunk: the fall brings it within half a unit of the ground.
        Make.Add<CameraShaker>("Shaker", tree.transform).transform.localPosition = new Vector3(0, 1, 0);
        // The holders are created as children of "Trees" before AddPrefab runs, so AddPrefab finds
        // all four of them in place.
        AutoAdd trees = Make.Add<AutoAdd>("Trees", island.transform);
        trees.prefabForAdd = Engine.MakePrefab(tree);
        Vector3[] treePlaces = { new Vector3(0, 0, 2), new Vector3(-8, 0, 10), new Vector3(8, 0, 12), new Vector3(-12, 0, -6) };
        // The holders are named "Holder (0)" to "Holder (3)", one for each entry of treePlaces.
        for (int i = 0; i < treePlaces.Length; i++) Make.Obj("Holder (" + i + ")", trees.transform).transform.localPosition = treePlaces[i];
        trees.AddPrefab();

        Transform stones = Make.Obj("Stones", island.transform).transform;
        Vector3[] stonePlaces = { new Vector3(-2, 0, 0), new Vector3(-10, 0, 4) };
        // Each stone is a 1 by 1 by 1 box with 3 uses that gives 1 to 3 stone, placed at (-2, 0,
        // 0) or (-10, 0, 4).
        for (int i = 0; i < stonePlaces.Length; i++) AddRes(Solid("Stone (" + i + ")", stones, stonePlaces[i], Vector3.one, "Res"), ResType.STONE_26, 3, 1, 3);

        // The water is a trigger centred at x 18, so it covers x 6 to 30, z -20 to 20 and y -1 to
        // 1. The boat at (8, -0.25, 6) lies inside it.
        GameObject water = Trigger("Water", island.transform, new Vector3(24, 2, 40));
        water.transform.localPosition = new Vector3(18, 0, 0);
        water.tag = "Water";
        // The clearing is an empty marker 4 units behind the island's origin, with no components
        // requested.
        Make.Obj("Clearing", island.transform).transform.localPosition = new Vector3(0, 0, -4);

        Boat boat = Make.Add<Boat>("Boat", island.transform);
        boat.transform.localPosition = new Vector3(8, -0.25f, 6);
        boat.tag = "Boat";
        boat.sound = boat.gameObject.AddComponent<AudioSource>();
        boat.sitOnBoatSound = new AudioClip();
        // The seat is a trigger on the boat itself, 1.5 by 2 by 3, centred on the boat.
        BoxCollider seat = boat.gameObject.AddComponent<BoxCollider>();
        seat.isTrigger = true;
        seat.size = new Vector3(1.5f, 2, 3);
        // Built by Solid, the blockers box spans 0 to 1 above the boat. It is then switched to a
        // trigger, so as built it reports overlaps but does not stop movement.
        boat.blockers = Solid("Blockers", boat.transform, Vector3.zero, new Vector3(2, 1, 4));
        boat.blockers.GetComponent<BoxCollider>().isTrigger = true;
        return Engine.MakePrefab(island);
    }

    static GameObject HealthBar()
    {
        Canvas bar = Make.Canvas("HealthBar");
        // The bar canvas floats 1.5 units above its owner's origin, and the "bar" picture it holds
        // is given to AlignToplayer.
        bar.transform.localPosition = new Vector3(0, 1.5f, 0);
        AlignToplayer align = bar.gameObject.AddComponent<AlignToplayer>();
        align.bar = Make.Picture("bar", bar.transform);
        return Engine.MakePrefab(bar.gameObject);
    }

    static PlayerController.WeaponObject Weapon(PlayerController.Weapon type, Transform hands, int stone, int tree, float distance, int force)
    {
        // The lowercased type name serves as the sprite name, the model's child name and the fire
        // animation name: FISHPOLE gives "fishpole" for all three.
        string name = type.ToString().ToLower();
        return new PlayerController.WeaponObject
        {
            weaponType = type, sprite = Art(name), model = Make.Obj(name, hands), stoneDamage = stone, treeDamage = tree,
            damageDistance = distance, weaponForce = force, animFire = name, reloardTime = 0.5f, requiredEnergy = 0.02f,
            snd = hands.gameObject.AddComponent<AudioSource>()
        };
    }

    static PlayerController Player(GameManager gm, WeatherController weather)
    {
        // The body carries the collider, rigidbody, first-person controller and PlayerController.
        // Everything after this fetches those components from it.
        GameObject body = Make.Obj("Player", null, typeof(CapsuleCollider), typeof(Rigidbody), typeof(RigidbodyFirstPersonController), typeof(PlayerController));
        body.tag = "Player";
        // This layer is the one that each animal's AttackLayer mask (1 << 11) selects.
        body.layer = PlayerLayer;
        body.transform.position = new Vector3(0, 1, 0);
        body.GetComponent<Rigidbody>().isKinematic = true;
        PlayerController player = body.GetComponent<PlayerController>();
        Camera camera = Make.MainCamera(body.transform);
        // The main camera is a child of the body, 0.6 units above its origin, so it moves with the
        // body.
        camera.transform.localPosition = new Vector3(0, 0.6f, 0);
        camera.gameObject.AddComponent<BlurOptimized>().enabled = false;
        // One camera serves as both the GameManager's main camera and the player's camera.
        gm.mainCamera = player.playerCamera = camera;
        // Both fields refer to the same controller component, whose camera is this view.
        player.rfpController = player.RFPCscr = body.GetComponent<RigidbodyFirstPersonController>();
        player.RFPCscr.cam = camera.transform;
        player.weatherController = weather;
        player.recoverySpeed = 0.05f;
        player.hungerSpeed = 0.01f;
        player.minEnergyToRun = 0.2f;
        player.minEnergyToJump = 0.1f;
        player.minEnergyToAction = 0.02f;
        // The mask 1 << 10 = 1024 selects layer 10, the only layer that Animal puts animals on.
        player.animalLayer = 1 << AnimalLayer;
        // The curve rises from 1 at time 0 to 1.3 at time 0.5 and returns to 1 at time 1.
        player.GoldShakeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));

        // Because the hands hang under the camera, every weapon model made by Weapon moves with
        // the view.
        Transform hands = Make.Obj("Hands", camera.transform, typeof(Animator), typeof(AnimationEventSender)).transform;
        player.anim = hands.GetComponent<Animator>();
        // The animator's "Hit" event is registered under the name "AnimationInterect". The
        // AnimationEventSender on the same object is given the player on the next line.
        player.anim.events["Hit"] = "AnimationInterect";
        hands.GetComponent<AnimationEventSender>().pControl = player;
        // The arguments after the hands are stone damage, tree damage, distance and force. The axe
        // does 2 to trees and 1 to stone, the pick the reverse, and the bow reaches 20. The order
        // matters, because index 4 must stay the bow.
        player.weapons = new[] {
            Weapon(PlayerController.Weapon.AXE, hands, 1, 2, 2.5f, 2), Weapon(PlayerController.Weapon.PICK, hands, 2, 1, 2.5f, 2),
            Weapon(PlayerController.Weapon.KNIFE, hands, 1, 1, 2.5f, 3), Weapon(PlayerController.Weapon.SWORD, hands, 1, 1, 2.5f, 4),
            Weapon(PlayerController.Weapon.BOW, hands, 0, 0, 20, 6), Weapon(PlayerController.Weapon.ARM, hands, 1, 1, 2.5f, 1),
            Weapon(PlayerController.Weapon.FISHPOLE, hands, 0, 0, 3, 0) };
        // Each weapon adds an animator layer named after its fire animation, so there are seven
        // layers, from "axe" to "fishpole".
        foreach (PlayerController.WeaponObject w in player.weapons) player.anim.layers.Add(w.animFire);

        GameObject arrow = Make.Obj("Arrow", null, typeof(Arrow), typeof(TrailRenderer));
        arrow.GetComponent<Arrow>().speed = 20;
        arrow.GetComponent<Arrow>().gravity = 0.5f;
        // weapons[4] is the bow in the array above. Reordering that array means changing this
        // index so that the arrow prefab stays on the bow.
        player.weapons[4].bullet = Engine.MakePrefab(arrow);
        gm.playerController = player;
        return player;
    }

    static Image Bar(string name, Transform parent)
    {
        // The caller gets the inner image named "bar", not the frame, so player.barHP is the "bar"
        // child inside the frame named "HP".
        Image frame = Make.Picture(name, parent);
        return Make.Picture("bar", frame.transform);
    }

    static void Interface(GameManager gm, ResourceManager rm, InventoryController inventory, PlayerController player)
    {
        // These three sprites are only named art, stored on the GameManager.
        gm.btnCraft = Art("craft"); gm.btnArm = Art("arm"); gm.btnWeapon = Art("weapon");

        // The game canvas: gold, level, bars, messages, the resource info, the player info and craft panels.
        gm.canvasGame = Make.Canvas("CanvasGame");
        Transform game = gm.canvasGame.transform;
        player.txtGold = Make.Label("txtGold", Make.UI("Gold", game).transform);
        player.txtXP = Make.Label("txtXP", game);
        player.barHP = Bar("HP", game);
        player.barEnergy = Bar("Energy", game);
        player.barFood = Bar("Food", game);
        // The message manager gets three label lines, "msg (0)" to "msg (2)", under "Messages".
        Transform messages = Make.UI("Messages", game, typeof(MsgManager)).transform;
        MsgManager msg = messages.GetComponent<MsgManager>();
        msg.msgText = new[] { Make.Label("msg (0)", messages), Make.Label("msg (1)", messages), Make.Label("msg (2)", messages) };
        Make.Button("btnAvatar", game, gm.OpenPlayerInfo, null);
        Make.Button("btnCraft", game, gm.OpenCraftMenu, null);
        // SetPause takes a bool, so the button wraps it in a lambda that passes true; btnResume
        // below passes false.
        Make.Button("btnPause", game, () => gm.SetPause(true), null);

        gm.panelInfoRes = Make.UI("PanelInfoRes", game);
        gm.resInfoText = Make.Label("Text", gm.panelInfoRes.transform);
        gm.resInfoProgress = Make.Picture("Progress", gm.panelInfoRes.transform);
        // The resource info panel starts inactive, and so do the panels built by PlayerInfo and
        // Craft.
        gm.panelInfoRes.SetActive(false);

        PlayerInfo(gm, inventory, player, game);
        Craft(gm, rm, game);

        // The controllers: the action, jump and run buttons, the weapon and the use button.
        gm.canvasControllers = Make.Canvas("CanvasControllers");
        Transform controls = gm.canvasControllers.transform;
        gm.btnAction = Make.Picture("btnAction", controls);
        player.weaponFillImg = Make.Picture("fill", gm.btnAction.transform);
        player.btnJump = Make.Picture("fill", Make.Picture("btnJump", controls).transform);
        player.btnRun = Make.Picture("fill", Make.Picture("btnRun", controls).transform);
        // Only the fill images of jump and run are disabled; their frames stay enabled.
        player.btnJump.enabled = player.btnRun.enabled = false;
        inventory.weaponImg = Make.Picture("weaponImg", controls);
        // The use button has no action wired here, and its object starts inactive.
        gm.useButton = Make.Button("btnUse", controls, null);
        gm.useButtonObject = gm.useButton.gameObject;
        gm.useButtonObject.SetActive(false);
        player.hitScreen = Make.Picture("HitScreen", controls).gameObject;
        player.hitScreen.SetActive(false);

        gm.canvasPause = Make.Canvas("CanvasPause");
        Transform pause = Make.UI("PanelPause", gm.canvasPause.transform).transform;
        // The "saved" notice and its label start inactive inside the pause panel.
        gm.savedScreen = Make.UI("saved_back", pause);
        Make.Label("lbl_saved", gm.savedScreen.transform);
        gm.savedScreen.SetActive(false);
        Make.Button("btnReplay", pause, gm.BtnReplay);
        Make.Button("btnResume", pause, () => gm.SetPause(false));
        Make.Button("btnSave", pause, gm.GameSave);
        Make.Button("btnMenu", pause, gm.BtnMenu);
        gm.Loading = Make.Label("Loading", gm.canvasPause.transform, "加载中...");
        gm.Loading.enabled = false;

        // The die canvas reuses the child name "PanelPause". Its btnMenu is wired to BtnReplay,
        // and its btn_Load gets no action.
        gm.canvasDie = Make.Canvas("CanvasDie");
        Transform die = Make.UI("PanelPause", gm.canvasDie.transform).transform;
        Make.Label("Text", die);
        Make.Label("Loading", die).enabled = false;
        Make.Button("btnMenu", die, gm.BtnReplay, "lbl_ToMenu");
        Make.Button("btn_Load", die, null);

        gm.canvasLvlUp = Make.Canvas("CanvasLvlUp");
        Transform lvlUp = Make.UI("PanelLvlUp", gm.canvasLvlUp.transform).transform;
        Make.Label("Text", lvlUp);
        gm.lvlupTxt = Make.Label("txtLvl", lvlUp);

        // Tutorial must run before the next line, which reads gm.canvasTutor.
        Tutorial(gm);
        // These four overlay canvases start disabled, leaving only CanvasGame and
        // CanvasControllers enabled. Program.ShowScreen skips every graphic under a disabled
        // canvas.
        gm.canvasPause.enabled = gm.canvasDie.enabled = gm.canvasLvlUp.enabled = gm.canvasTutor.enabled = false;
    }

    static void PlayerInfo(GameManager gm, InventoryController inventory, PlayerController player, Transform game)
    {
        gm.panelPlayerInfo = Make.UI("PanelPlayerInfo", game);
        Transform info = gm.panelPlayerInfo.transform;
        // The three tab buttons are created with no action.
        gm.btnStatistics = Make.Button("statisticBtn", info, null).gameObject;
        gm.btnInventory = Make.Button("inventoryBtn", info, null).gameObject;
        gm.btnMap = Make.Button("mapBtn", info, null).gameObject;

        gm.panelStatistics = Make.UI("PanelStatistics", info);
        Transform stats = gm.panelStatistics.transform;
        // These ten labels are fixed captions and are not stored in any field.
        foreach (string label in new[] { "Text", "Text (1)", "Text (2)", "Text (3)", "Text (5)", "Text (6)", "Text (7)", "Text (8)", "Text (9)", "Text (10)" }) Make.Label(label, stats);
        // There are eleven stat labels, and each one is stored in its own PlayerController field.
        player.txtStat_hp = Make.Label("hp", stats); player.txtStat_energy = Make.Label("energy", stats); player.txtStat_food = Make.Label("food", stats);
        player.txtStat_xp = Make.Label("level", stats); player.txtStat_gold = Make.Label("gold", stats); player.txtStat_survived = Make.Label("survived", stats);
        player.txtStat_animalskilled = Make.Label("killed", stats); player.txtStat_crafteditems = Make.Label("crafted", stats);
        player.txtStat_walked = Make.Label("walked", stats); player.txtStat_treescut = Make.Label("trees", stats); player.txtStat_oreminedd = Make.Label("ore", stats);

        gm.panelInventory = Make.UI("PanelInventory", info);
        // There are 12 cells. Cell i gets an InventoryCell with index i, and its own Image is
        // stored at itemsGUI[i], so the two numbers always match.
        inventory.itemsGUI = new Image[12];
        for (int i = 0; i < inventory.itemsGUI.Length; i++)
        {
            Button cell = Make.Button("cell (" + i + ")", gm.panelInventory.transform, null, null);
            cell.gameObject.AddComponent<InventoryCell>().itemInventoryIndex = i;
            Make.Picture("Image", cell.transform);
            Make.Label("Text", cell.transform);
            Make.Label("Num", cell.transform);
            Make.Picture("NumImg", cell.transform);
            inventory.itemsGUI[i] = cell.GetComponent<Image>();
        }

        gm.panelMap = Make.UI("PanelMap", info);
        gm.mapImage = Make.Picture("Map", gm.panelMap.transform);

        // The info panel carries both an ItemInfoPanel and an OnEnableTrigger; the trigger's
        // target is the shade made below.
        gm.panelInventoryItemInfo = Make.UI("PanelItemInfo", info, typeof(ItemInfoPanel), typeof(OnEnableTrigger));
        Transform item = gm.panelInventoryItemInfo.transform;
        ItemInfoPanel panel = gm.itemPanel = item.GetComponent<ItemInfoPanel>();
        panel.inventoryPanel = gm.panelInventory;
        panel.itemIcon = Make.Picture("Icon", item);
        panel.itemTitle = Make.Label("Title", item);
        panel.itemAmount = Make.Label("Amount", item);
        panel.itemDescription = Make.Label("Description", item);
        Make.Button("btn_Use", item, panel.UseCurentItem, "lbl_Name");
        Make.Button("btn_Cancel", item, panel.CloseItemInfoPanel);
        Make.Button("btn_Drope", item, panel.RemoveCurentItem, "lbl_Name (1)");
        // The shade hangs on the game canvas beside the panels rather than under the item panel,
        // and it starts inactive.
        GameObject shade = Make.Picture("ItemInfoShade", game).gameObject;
        shade.SetActive(false);
        item.GetComponent<OnEnableTrigger>().targetObject = shade;
        gm.panelInventoryItemInfo.SetActive(false);
        gm.panelPlayerInfo.SetActive(false);
    }

    static GameObject RecipeButton(string name, Transform parent)
    {
        // Each recipe button holds a "resImg" picture and an "Image" picture with a "Text" label
        // inside it.
        GameObject b = Make.Button(name, parent, null).gameObject;
        Make.Picture("resImg", b.transform);
        Make.Label("Text", Make.Picture("Image", b.transform).transform);
        return b;
    }

    static void Craft(GameManager gm, ResourceManager rm, Transform game)
    {
        gm.panelCraft = Make.UI("PanelCraft", game);
        Transform craft = gm.panelCraft.transform;
        // The four tab buttons are kept as their Images, with no action wired.
        rm.btnTools = Make.Button("toolsBtn", craft, null).GetComponent<Image>();
        rm.btnWeapons = Make.Button("weaponsBtn", craft, null).GetComponent<Image>();
        rm.btnPotions = Make.Button("potionsBtn", craft, null).GetComponent<Image>();
        rm.btnHouse = Make.Button("houseBtn", craft, null).GetComponent<Image>();

        gm.panelSlots = Make.UI("PanelSlots", craft);
        // There are eight slots, "slot (0)" to "slot (7)", each holding one "Image" picture.
        rm.slots = new GameObject[8];
        for (int i = 0; i < rm.slots.Length; i++)
        {
            rm.slots[i] = Make.Button("slot (" + i + ")", gm.panelSlots.transform, null).gameObject;
            Make.Picture("Image", rm.slots[i].transform);
        }

        gm.panelProgress = Make.UI("PanelProgress", craft);
        Make.Label("Text", gm.panelProgress.transform);
        gm.craftProgress = Make.Picture("Progress", gm.panelProgress.transform);
        gm.panelProgress.SetActive(false);

        // The two recipe panels share their child names: PanelRecipe2 has rec (0), rec (1) and
        // result, and PanelRecipe3 adds rec (2). The same names therefore work in either panel.
        rm.r2_panel = Make.UI("PanelRecipe2", craft);
        Transform r2 = rm.r2_panel.transform;
        rm.btn_r2_rec_0 = RecipeButton("rec (0)", r2); rm.btn_r2_rec_1 = RecipeButton("rec (1)", r2); rm.btn_r2_rec_res = RecipeButton("result", r2);
        rm.btn_r2_craft = Make.Button("btnCraft", r2, null).gameObject;
        rm.btn_r2_cancel = Make.Button("btnCraftCancel", r2, null).gameObject;
        Make.Label("Info", r2);
        rm.r3_panel = Make.UI("PanelRecipe3", craft);
        Transform r3 = rm.r3_panel.transform;
        rm.btn_r3_rec_0 = RecipeButton("rec (0)", r3); rm.btn_r3_rec_1 = RecipeButton("rec (1)", r3); rm.btn_r3_rec_2 = RecipeButton("rec (2)", r3);
        rm.btn_r3_rec_res = RecipeButton("result", r3);
        rm.btn_r3_craft = Make.Button("btnCraft", r3, null).gameObject;
        rm.btn_r3_cancel = Make.Button("btnCraftCancel", r3, null).gameObject;
        Make.Label("Info", r3);
        rm.r2_panel.SetActive(false);
        rm.r3_panel.SetActive(false);
        gm.panelCraft.SetActive(false);
    }

    // The tutorial: 26 steps, each an arrow, a text (some on a named child) and a shade.
    static void Tutorial(GameManager gm)
    {
        gm.canvasTutor = Make.Canvas("CanvasTutor");
        Transform tutor = gm.canvasTutor.transform;
        // The Next button calls gm.NextTutor and starts inactive.
        gm.TutorNext = Make.Button("TutorNext", tutor, gm.NextTutor).gameObject;
        gm.TutorNext.SetActive(false);
        // A listed step gets a text holder with a label of the given name inside it; for example,
        // step 16's label is "_text_18". Steps not listed get a plain label.
        Dictionary<int, string> named = new Dictionary<int, string> { { 0, "_text_00" }, { 11, "_text_11" }, { 12, "_text_12" }, { 13, "_text_13" },
            { 14, "_text_14" }, { 16, "_text_18" }, { 17, "_text_19" }, { 18, "_text_20" } };
        // The three arrays share an index, so step i is tutorArrows[i], tutorTxt[i] and
        // tutorBlack[i].
        gm.tutorArrows = new GameObject[26];
        gm.tutorTxt = new GameObject[26];
        gm.tutorBlack = new GameObject[26];
        for (int i = 0; i < 26; i++)
        {
            gm.tutorArrows[i] = Make.UI("Arrow (" + i + ")", tutor, typeof(ArrowScale));
            // For step 11 this gives "Txt (11)" with a child "_text_11". For step 15 the "Txt
            // (15)" object is itself the label.
            gm.tutorTxt[i] = named.ContainsKey(i) ? Make.UI("Txt (" + i + ")", tutor) : Make.Label("Txt (" + i + ")", tutor).gameObject;
            if (named.ContainsKey(i)) Make.Label(named[i], gm.tutorTxt[i].transform);
            gm.tutorBlack[i] = Make.Picture("Black (" + i + ")", tutor).gameObject;
            // All 78 step objects start inactive.
            gm.tutorArrows[i].SetActive(false);
            gm.tutorTxt[i].SetActive(false);
            gm.tutorBlack[i].SetActive(false);
        }
    }

    // The animals: a passive one near the start and an aggressive one beyond its sight distance.
    static void Animals()
    {
        Transform animals = Make.Obj("Animals", null).transform;
        Animal("Deer", animals, new Vector3(-3, 0, -8), false);
        // Only the wolf's speed is set, to 3.5; the deer keeps Bot's own value.
        Animal("Wolf", animals, new Vector3(0, 0, -40), true).moveSpeed = 3.5f;
    }

    static Bot Animal(string name, Transform parent, Vector3 position, bool aggressive)
    {
        // Each animal gets an animator, a rigidbody, a box collider and a Bot.
        GameObject o = Make.Obj(name, parent, typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), typeof(Bot));
        o.tag = "Animal";
        // Layer 10 is the layer the player's animalLayer mask selects.
        o.layer = AnimalLayer;
        o.transform.position = position;
        // The rigidbody is kinematic, so gravity and forces do not move the animal.
        o.GetComponent<Rigidbody>().isKinematic = true;
        // The box is 1 wide, 1.5 high and 1.5 long. Its centre at 0.75 makes it span y 0 to 1.5
        // above the animal's origin.
        o.GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 1.5f);
        o.GetComponent<BoxCollider>().center = new Vector3(0, 0.75f, 0);
        Bot bot = o.GetComponent<Bot>();
        bot.anim = o.GetComponent<Animator>();
        bot.isAgressive = aggressive;
        // The mask 1 << 11 = 2048 selects only the player's layer.
        bot.AttackLayer = 1 << PlayerLayer;
        // The attack point is 1 unit up and 1 forward in the animal's own space, so it turns with
        // the animal.
        bot.attackPoint = Make.Obj("AttackPoint", o.transform).transform;
        bot.attackPoint.localPosition = new Vector3(0, 1, 1);
        return bot;
    }
}
