/*
 * Runs a first-person survival player: each frame it reads cross-platform input, spends and
 * restores energy, drains food, and keeps the HP, energy and food bars, gold text and stat panel
 * in step with a PlayerProfile. The action button calls the multicast delegate playerAction, which
 * holds either WeaponAction, to fire the held weapon, or Build, to place a previewed prefab;
 * SetBuildMode, resetBuild, Build and CancelBuild swap one for the other. Firing goes through the
 * nested WeaponObject, whose Fire calls back into this controller through
 * GameManager.Instance.playerController for the hit animation, animal damage and resource
 * gathering. Fire, jump and run cooldowns are coroutines that set the canFire, canJump and canRun
 * flags, which the per-frame Update*Button methods also set from energy. Start must run first
 * because it creates the profile every other method reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class PlayerController: MonoBehaviour {

    [Header("UI")]
    public GameObject hitScreen;

    [Header("Control")]
    public Animator anim;
    public Image weaponFillImg;
    /// <summary>
    /// Seconds left in the running fire cooldown; Delay counts it down and divides it by the full
    /// reload time to set weaponFillImg.
    /// </summary>
    private float curWeaponDelay;
    /// <summary>
    /// True only while Delay runs; UpdateActionButton leaves the button alone while it is set, so
    /// enough energy cannot re-enable firing mid-cooldown.
    /// </summary>
    private bool fireCooldown = false;


    delegate void PlayerAction();

    [Header("Current Weapon")]
    public Weapon currentWeapon = Weapon.ARM;
    public float fireEnergy = 0.1f;
    /// <summary>
    /// Cleared both by the reload cooldown and by DisableFireButton when energy is below the
    /// weapon's requirement; Fire needs it true.
    /// </summary>
    private bool canFire = true;
    /// <summary>
    /// Copied from the selected weapon's damageDistance in SetWeapon; it is the ray length for
    /// gathering and bow hits and the offset of the melee hit sphere.
    /// </summary>
    public float actionDistance = 2.5f;
    public int weaponForce = 1;

    public WeaponObject[] weapons;

    private GameObject build_prefab;
    private GameObject build_prefabPut;
    private GameObject build_tmp;
    private bool isCanBuild;
    private ResourceItem build_resItem;
    public Text txtGold;

    [Header("Stats")]

    private bool firstLoad = true;
    /// <summary>
    /// Weapon held when build mode starts; Build and CancelBuild switch back to it.
    /// </summary>
    private Weapon beforBuild;
    public Text txtXP;
    public Image barHP;
    public Image barEnergy;
    public Image barFood;
    public float recoverySpeed;
    public float hungerSpeed;
    /// <summary>
    /// Seconds since the last hunger tick in ChangePlayerStats; reset to zero after each tick.
    /// </summary>
    private float _hungerTimer;
    /// <summary>
    /// Holds WeaponAction in normal play and Build in build mode; PlayerControl invokes it when
    /// Fire1 is pressed.
    /// </summary>
    private PlayerAction playerAction;
    public PlayerProfile player;

    public Camera playerCamera;

    public float minEnergyToRun;
    public float minEnergyToJump;
    public float minEnergyToAction;

    /// <summary>
    /// Seconds since CheckItemInfo last ran; GetResource sets it to 1 to force a refresh on the
    /// next frame.
    /// </summary>
    private float updateGUITimer;

    public WeatherController weatherController;
    CapsuleCollider m_Capsule;


    [Header("TxtStats")]
    public Text txtStat_hp;
    public Text txtStat_energy;
    public Text txtStat_food;
    public Text txtStat_xp;
    public Text txtStat_gold;
    public Text txtStat_survived;
    public Text txtStat_animalskilled;
    public Text txtStat_crafteditems;
    public Text txtStat_walked;
    public Text txtStat_treescut;
    public Text txtStat_oreminedd;

    [Header("TxtShake")]
    bool _txtGoldIsShaked = false;
    public AnimationCurve GoldShakeCurve;
    bool _txtHPIsShaked = false;

    public RigidbodyFirstPersonController rfpController;
    public RigidbodyFirstPersonController RFPCscr;
    /// <summary>
    /// Positions from the previous and current frame; StatsUpdate adds the horizontal distance
    /// between them to statWalked.
    /// </summary>
    private Vector3 stats_positionOld = Vector3.zero;
    private Vector3 stats_positionNew = Vector3.zero;
    public Image btnJump;
    private bool JumpCooldown = false;
    private bool canJump = true;
    public Image btnRun;
    private bool runCooldown = false;
    private bool canRun = true;

    public LayerMask animalLayer;
    private Collider[] hitResult;

    /// <summary>
    /// Last bow damage before it is truncated to int in WeaponDamageRayHit.
    /// </summary>
    private float bowDamagePool;

    /// <summary>
    /// Turns the overlay off first so a hit during a blink shows it again, then hides it after 0.05
    /// seconds.
    /// </summary>
    IEnumerator BlinkHitScreen() {
        if (hitScreen.activeSelf) {
            hitScreen.SetActive(false);
        }
        hitScreen.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        hitScreen.SetActive(false);
    }

    /// <summary>
    /// The only caller in this class is WeaponAction. Needs ammo left in num, no cooldown and
    /// enough energy, then spends one unit, fires along Camera.main's forward rather than
    /// playerCamera's, and starts the reload cooldown.
    /// </summary>
    public void Fire() {
        Debug.Log("Player Fire");
        WeaponObject weapon = GetCurrentWeaponObject();

        // canFire is checked before the energy is deducted, so a press during the cooldown spends
        // nothing.
        if (weapon.num > 0) {
            
            if (canFire && MinusEnergyToFire()) {
                weapon.num -= 1;
                weapon.Fire(Camera.main.transform.forward);

                // Started by its string name, so the coroutine method must keep the name Delay.
                StartCoroutine("Delay", weapon.reloardTime);
            }
        }
    }

    /// <summary>
    /// Takes the energy only if the whole cost is there: with energy 0.15 and cost 0.1 energy
    /// becomes 0.05 and it returns true; with energy 0.08 nothing changes and it returns false.
    /// </summary>
    bool MinusEnergyToFire() {
        WeaponObject weapon = GetCurrentWeaponObject();
        if (weapon == null) {
            return false;
        }
        if (player.energy >= weapon.requiredEnergy) {
            player.energy -= weapon.requiredEnergy;
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// The fill runs from 1 down to 0 over the reload time; with time 1 and 0.25 seconds gone it is
    /// 0.75. The loop ends once the counter drops below zero, then firing is allowed again.
    /// </summary>
    IEnumerator Delay(float time) {
        weaponFillImg.fillAmount = 1;
        curWeaponDelay = time;
        GetCurrentWeaponObject();
        canFire = false;
        fireCooldown = true;
        while (curWeaponDelay >= 0) {
            curWeaponDelay -= Time.deltaTime;
            weaponFillImg.fillAmount = Mathf.Clamp01(curWeaponDelay/time);
            yield return new WaitForFixedUpdate();
        }
        canFire = true;
        fireCooldown = false;
    }

    /// <summary>
    /// Linear search that returns the first entry whose weaponType matches currentWeapon, or null
    /// if none does.
    /// </summary>
    public WeaponObject GetCurrentWeaponObject() {
        foreach (WeaponObject w in weapons) {
            if (w.weaponType == currentWeapon) {
                return w;
            }
        }
        return null;
    }

    public void SetDefaultWeapon()
    {
        SetWeapon(Weapon.ARM);
    }

    /// <summary>
    /// The old weapon's animator layer is turned off before currentWeapon changes, because
    /// GetCurrentWeaponObject looks the weapon up by currentWeapon. The new weapon's model, layer,
    /// reach and force are then set, and its sprite goes on the action button; ARM hides the
    /// inventory weapon image.
    /// </summary>
    public void SetWeapon(Weapon weapon) {
        WeaponObject oldW = GetCurrentWeaponObject();
        if (oldW != null) {
            oldW.DeactivateWeaponLayer();
        }

        currentWeapon = weapon;
        EnableWeapon(currentWeapon);
        Debug.LogWarning("SELECT WEAPON: " + currentWeapon.ToString());

        WeaponObject w = GetCurrentWeaponObject();
        w.ActivateWeaponLayer();

        if (w != null) {
            actionDistance = w.damageDistance;
            weaponForce = w.weaponForce;
        }
        if (w.weaponType == Weapon.ARM) {
            InventoryController.Instance.weaponImg.enabled = false;
        } else {
            InventoryController.Instance.weaponImg.enabled = true;
            InventoryController.Instance.weaponImg.sprite = w.sprite;
        }
        GameManager.Instance.btnAction.sprite = w.sprite;
    }

    /// <summary>
    /// Shows only the matching model; each entry's SetActive also sets its canFire back to true.
    /// </summary>
    void EnableWeapon(Weapon weaponType) {
        foreach (WeaponObject w in weapons) {
            if (w.weaponType == weaponType) {
                w.SetActive(true);
            } else {
                w.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both branches load the item's preview and placement prefabs, create the preview and swap
    /// WeaponAction for Build. The else branch first calls resetBuild, which destroys the old
    /// preview and switches to ARM, so beforBuild becomes ARM there.
    /// </summary>
    public void SetBuildMode(ResourceItem resItem) {
        // Delegate equality compares invocation lists, so this is false only when Build is the
        // sole entry.
        if (playerAction != Build) {
            build_resItem = resItem;
            // A null prefab on the item leaves the prefab from the previous build in place.
            if (resItem.prefabBuildMode != null) {
                build_prefab = resItem.prefabBuildMode;
            }
            if (resItem.prefab != null) {
                build_prefabPut = resItem.prefab;
            }

            build_tmp = Instantiate(build_prefab);
            beforBuild = currentWeapon;

            playerAction += Build;
            // Removing a handler that is not in the list does nothing, so this leaves Build as the
            // only entry.
            playerAction -= WeaponAction;

        } else {
            Debug.Log("svtrnut bild");
            resetBuild();
            build_resItem = resItem;
            if (resItem.prefabBuildMode != null) {
                build_prefab = resItem.prefabBuildMode;
            }
            if (resItem.prefab != null) {
                build_prefabPut = resItem.prefab;
            }

            build_tmp = Instantiate(build_prefab);
            beforBuild = currentWeapon;

            playerAction += Build;
            playerAction -= WeaponAction;
        }
        Debug.Log(123);
        // Build mode does not change currentWeapon, so the icons still show the held weapon.
        WeaponObject w = GetCurrentWeaponObject();
        GameManager.Instance.btnAction.sprite = w.sprite;
        InventoryController.Instance.weaponImg.enabled = true;
        InventoryController.Instance.weaponImg.sprite = w.sprite;
    }

    /// <summary>
    /// Does nothing unless build mode is active; it leaves the player on ARM, not on beforBuild.
    /// </summary>
    public void resetBuild() {
        if (playerAction == Build) {
                Destroy(build_tmp);
                playerAction -= Build;
                playerAction += WeaponAction;

                SetWeapon(Weapon.ARM);
            
        }
    }

    /// <summary>
    /// Runs every other frame. The preview sits 7 units along the camera's forward, or at the ray
    /// hit if a Ground or Res collider is within 7 units. Beds, tables and floors may be placed
    /// only on such a hit; other items may also be placed at the free point.
    /// </summary>
    void UpdateBuild() {
        if (Time.frameCount % 2 == 0) {
            if (build_tmp != null) {
                GameManager.Instance.btnAction.sprite = GameManager.Instance.btnCraft;
                isCanBuild = true;
                if (build_resItem.resType == ResType.BED_01 || build_resItem.resType == ResType.TABLE_29 || build_resItem.resType == ResType.MEDIUM_TABLE_19 || build_resItem.resType == ResType.SMALL_TABLE_24 || build_resItem.resType == ResType.FLOOR_12) {
                    isCanBuild = false;
                }
                Vector3 pos = Camera.main.transform.position + Camera.main.transform.forward * 7;

                RaycastHit hit;
                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 7f)) {
                    if (hit.collider.tag == "Ground" || hit.collider.tag == "Res") {
                        isCanBuild = true;
                        pos = hit.point;
                    } 
                }

                // Rotation from the preview toward the player, so the placed object faces the
                // player.
                Quaternion dist = Quaternion.LookRotation(transform.position - pos);
                build_tmp.transform.position = pos;
                // Snaps yaw down to a multiple of 45 degrees: 100 becomes 100 / 45 = 2 in integer
                // division, then 2 * 45 = 90.
                build_tmp.transform.rotation = Quaternion.Euler(0, (int) dist.eulerAngles.y / 45 * 45, 0);
            }
        }

    }

    /// <summary>
    /// Does nothing when placement is not allowed. Otherwise it places the prefab at the preview's
    /// pose, uses up one of the matching inventory items and goes back to the weapon held before
    /// build mode.
    /// </summary>
    void Build() {
        if (isCanBuild) {
            Instantiate(build_prefabPut, build_tmp.transform.position, build_tmp.transform.rotation);
            GameManager.Instance.sndCraft.Play();
            Destroy(build_tmp);
            playerAction -= Build;
            playerAction += WeaponAction;

            // Only the last emptied entry's index is kept; it is removed after the loop, because
            // changing a List while a foreach runs over it throws.
            int toDelete = -1;
            foreach (Item i in InventoryController.Instance.playerItems) {
                if (i.resType == build_resItem.resType) {
                    i.amount -= 1;
                    if (i.amount <= 0) {
                        toDelete = InventoryController.Instance.playerItems.IndexOf(i);
                    }
                }
            }

            if (toDelete != -1) {
                InventoryController.Instance.playerItems.RemoveAt(toDelete);
            }

            Debug.Log(32334);
            SetWeapon(beforBuild);
            WeaponObject w = GetCurrentWeaponObject();
            GameManager.Instance.btnAction.sprite = w.sprite;
            InventoryController.Instance.weaponImg.enabled = true;
            InventoryController.Instance.weaponImg.sprite = w.sprite;
        }
    }

    /// <summary>
    /// Unlike resetBuild, it switches back to beforBuild, not to ARM.
    /// </summary>
    void CancelBuild() {
        Destroy(build_tmp);

        playerAction -= Build;
        playerAction += WeaponAction;

        SetWeapon(beforBuild);
    }

    // Use this for initialization
    void Start () {
        // The profile is a ScriptableObject made at run time, so stats start over each time this
        // component starts.
        player = ScriptableObject.CreateInstance<PlayerProfile>();
        player.Init(1f,1f,1f,0,1);
        // WeaponAction is added once here; build mode swaps it out and back.
        playerAction += WeaponAction;
        UpdateAllPlayerStats();

        // Both positions start at the spawn point so the first StatsUpdate adds no walked
        // distance.
        stats_positionNew = transform.position;
        stats_positionOld = transform.position;

        EnableWeapon(Weapon.ARM);
        SetWeapon(Weapon.ARM);

        // IsOnGround uses the capsule's radius and height.
        m_Capsule = GetComponent<CapsuleCollider>();

        UpdatePlayerPanelStats();
	}

    void UpdateAllPlayerStats() {
        UpdateTxtGold();
        UpdateBarHP();
        UpdateBarEnergy();
        UpdateBarFood();
    }

    public void UpdatePlayerPanelStats() {
        // Stats are fractions shown as truncated percents: hp 0.756 shows as 75%.
        txtStat_hp.text = ((int)(player.hp * 100f)).ToString()+"%";
        txtStat_energy.text = ((int)(player.energy * 100f)).ToString() + "%";
        txtStat_food.text = ((int)(player.food * 100f)).ToString() + "%";
        txtStat_xp.text = player.xp.ToString();
        txtStat_gold.text = player.gold.ToString();
        // Shows hours within the current day: 50.7 hours truncates to 50, and 50 % 24 is 2.
        txtStat_survived.text = ((int)(player.statTimerH) % 24).ToString() + " 小时";
        txtStat_animalskilled.text = player.statKilled.ToString();
        txtStat_crafteditems.text = player.statCraftedItems.ToString();
        txtStat_walked.text = ((int)(player.statWalked)).ToString() + " 分";
        txtStat_treescut.text = player.statTreesCut.ToString();
        txtStat_oreminedd.text = player.statOreMined.ToString();
    }

    /// <summary>
    /// Adds thousands separators by walking the digits from the right and putting a comma before
    /// every third digit except the first: 1234567 becomes 1,234,567.
    /// </summary>
    public void UpdateTxtGold() {
        string newGoldStr = string.Empty;
        string nstr = player.gold.ToString();
        for (int i = nstr.Length - 1; i > -1; i--) {
            if ((nstr.Length - i) % 3 == 0 && i > 0) {
                newGoldStr = "," + nstr[i] + newGoldStr;
            } else {
                newGoldStr = nstr[i] + newGoldStr;
            }
        }
        // Shakes only when the shown text changes and no shake is running yet.
        if (txtGold.text != newGoldStr && _txtGoldIsShaked == false) {
            StartCoroutine("TxtGoldShake");
        }

        txtGold.text = newGoldStr;

        string beforLvl = txtXP.text;
        // Level is gold divided by 500 in integer division, so 1250 gold gives 2. Any change in
        // the shown value opens the level-up screen, except on the first call, made from Start.
        player.xp = player.gold / 500;
        txtXP.text = player.xp.ToString();
        if (firstLoad) {
            firstLoad = false;
        } else if (beforLvl != txtXP.text) {
            GameManager.Instance.ShowLvlUpScreen();
        }
        
    }


    /// <summary>
    /// At speed 7 the curve runs from t 0 to 1 in about 0.14 seconds, scaling the text's parent,
    /// then the scale is set back to 1.
    /// </summary>
    IEnumerator TxtGoldShake() {
        _txtGoldIsShaked = true;
        float speed = 7;
        txtGold.transform.parent.localScale = Vector3.one;
        for (float t = 0; t <= 1;t+= Time.deltaTime*speed) {
            txtGold.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
            yield return null;
        }
        txtGold.transform.parent.localScale = Vector3.one;
        _txtGoldIsShaked = false;
    }

    /// <summary>
    /// Uses the same curve as the gold shake, applied to the HP bar's parent.
    /// </summary>
    IEnumerator TxtHPShake() {
        _txtHPIsShaked = true;
        float speed = 7;
        barHP.transform.parent.localScale = Vector3.one;
        for (float t = 0; t <= 1; t += Time.deltaTime * speed) {
            barHP.transform.parent.localScale = Vector3.one * GoldShakeCurve.Evaluate(t);
            yield return null;
        }
        barHP.transform.parent.localScale = Vector3.one;
        _txtHPIsShaked = false;
    }

    /// <summary>
    /// Called every 20th frame from UpdateGUI and after damage; it shakes only when the fill
    /// differs from hp. It stops the heartbeat above 0.5, which Damage starts below 0.5.
    /// </summary>
    public void UpdateBarHP() {
        if (barHP.fillAmount != player.hp) {
            StartCoroutine(TxtHPShake());
        }
        
        barHP.fillAmount = player.hp;
        if (player.hp > 0.5f && GameManager.Instance.sndHeartbeat.isPlaying) {
            GameManager.Instance.sndHeartbeat.Stop();
        }
    }
    void UpdateBarEnergy() {
        barEnergy.fillAmount = player.energy;
    }
    void UpdateBarFood() {
        barFood.fillAmount = player.food;
    }

    /// <summary>
    /// Order matters: stats and input run first, then energy and hunger change, the build preview
    /// moves, and button states are set from the resulting energy.
    /// </summary>
    private void Update() {
        StatsUpdate();
        CheckUnderWaterState();
        PlayerControl();
        ChangePlayerStats();
        UpdateBuild();

        UpdateRunButton();
        UpdateJumpButton();
        UpdateActionButton();
    }

    /// <summary>
    /// In build mode the button is always enabled. Otherwise it is gray while energy is below the
    /// weapon's cost; the canFire checks make colors change only when the state flips.
    /// </summary>
    void UpdateActionButton() {
        if (playerAction == Build) {
            if (!canFire) {
                EnableFireButton();
            }
            return;
        } else {
            if (fireCooldown) {
                return;
            }
            WeaponObject w = GetCurrentWeaponObject();
            if (w != null) {
                if (player.energy < w.requiredEnergy) {
                    if (canFire) {
                        DisableFireButton();
                    }
                } else {
                    if (!canFire) {
                        EnableFireButton();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as the action button, but with minEnergyToJump, and nothing changes during the
    /// jump cooldown.
    /// </summary>
    void UpdateJumpButton() {
        if (!JumpCooldown) {
            if (player.energy < minEnergyToJump) {
                if (canJump) {
                    DisableJumpButton();
                }
            } else {
                if (!canJump) {
                    EnableJumpButton();
                }
            }
        }
    }

    /// <summary>
    /// Same pattern with minEnergyToRun, and nothing changes during the run cooldown.
    /// </summary>
    void UpdateRunButton() {
        if (!runCooldown) {
            if (player.energy < minEnergyToRun) {
                if (canRun) {
                    DisableRunButton();
                }
            } else {
                if (!canRun) {
                    EnableRunButton();
                }
            }
        }
    }

    /// <summary>
    /// The survived clock moves by the weather controller's daySpeed per second. Height is zeroed
    /// so jumps and falls add no walked distance.
    /// </summary>
    void StatsUpdate() {
        player.statTimerH += weatherController.daySpeed * Time.deltaTime;

        stats_positionOld = stats_positionNew;
        stats_positionNew = transform.position;
        Vector3 dist = (stats_positionNew - stats_positionOld);
        dist.y = 0;
        player.statWalked += dist.magnitude;
    }

    /// <summary>
    /// Energy comes back at recoverySpeed per second while speed is below about 0.32 (squared speed
    /// under 0.1), and drains 0.005 per second while moving, floored at 0. Every 2 seconds food
    /// drops by hungerSpeed; once it is at or below 0 it is set to 0 and each tick costs half
    /// hungerSpeed in hp.
    /// </summary>
    void ChangePlayerStats() {
        if (rfpController.Velocity.sqrMagnitude < 0.1f) {
            if (player.energy < 1f) {
                player.energy += Time.deltaTime * recoverySpeed;
            }
        } else {
            player.energy -= Time.deltaTime * 0.005f;
            if (player.energy < 0) {
                player.energy = 0;
            }
        }
        _hungerTimer += Time.deltaTime;
        if (_hungerTimer > 2) {
            _hungerTimer = 0;
            if (player.food > 0f) {
                player.food -= hungerSpeed;

            } else {
                player.food = 0;
                Damage(hungerSpeed/2);
            }
            UpdateBarFood();
        }
    }

    /// <summary>
    /// Fire1 runs whatever playerAction holds. A jump needs the cooldown over, ground below and
    /// energy strictly above minEnergyToJump, which it then spends. A run spends half the current
    /// energy and sends that amount to SetRun on this object: energy 0.8 sends 0.4 and leaves 0.4.
    /// </summary>
    void PlayerControl() {
        if (CrossPlatformInputManager.GetButtonDown("Fire1")) {
            Debug.Log("fire1 - 1");
            if (playerAction != null) {
                playerAction.Invoke();
            }
        }
        if (CrossPlatformInputManager.GetButtonDown("Jump")) {
            Debug.Log("Jump:"+ canJump.ToString());
            if (canJump && IsOnGround() && player.energy > minEnergyToJump) {
                Debug.Log("jump button");
                StartCoroutine("Jump");
                GameManager.Instance.sndJump.Play();
                player.energy -= minEnergyToJump;
                RFPCscr.m_Jump = true;
            }
        }
        if (CrossPlatformInputManager.GetButtonDown("Shift")) {
            if (canRun) {
                StartCoroutine("Run");

                float dist = player.energy / 2f;
                player.energy -= player.energy / 2f;
                if (player.energy < 0f) {
                    player.energy = 0;
                }

                gameObject.SendMessage("SetRun", dist);
            }
            
        }
        UpdateGUI();
    }

    /// <summary>
    /// Three-second cooldown: t falls from 1 by a third of each frame's time and drives the fill
    /// while the parent is gray.
    /// </summary>
    IEnumerator Jump() {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        btnJump.enabled = true;
        DisableJumpButton();
        JumpCooldown = true;
        for (float t=1f; t>0; t-=Time.deltaTime/3) {
            btnJump.fillAmount = t;
            yield return null;
        }
        JumpCooldown = false;
        canJump = true;
        btnJump.enabled = false;
        btnJump.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    IEnumerator Run() {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        btnRun.enabled = true;
        DisableRunButton();
        canRun = false;
        runCooldown = true;
        // Same three-second cooldown as Jump; canRun stays false throughout, so UpdateRunButton is
        // skipped while runCooldown is set.
        for (float t = 1f; t > 0; t -= Time.deltaTime / 3) {
            btnRun.fillAmount = t;
            yield return null;
        }
        runCooldown = false;
        canRun = true;
        btnRun.enabled = false;
        btnRun.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    void DisableRunButton() {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canRun = false;
    }
    void EnableRunButton() {
        btnRun.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        canRun = true;
    }
    void DisableJumpButton() {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canJump = false;
    }
    void EnableJumpButton() {
        btnJump.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        canJump = true;
    }

    /// <summary>
    /// Grays both the cooldown fill's parent and the GameManager action button.
    /// </summary>
    void DisableFireButton() {
        weaponFillImg.transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        GameManager.Instance.btnAction.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        canFire = false;
    }
    void EnableFireButton() {
        Debug.Log(1111);
        weaponFillImg.transform.parent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        GameManager.Instance.btnAction.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        canFire = true;
    }

    /// <summary>
    /// Item info refreshes once more than 0.9 seconds have built up; the bars refresh every 20th
    /// frame.
    /// </summary>
    void UpdateGUI() {
        updateGUITimer += Time.deltaTime;
        if (updateGUITimer > 0.9f) {
            updateGUITimer = 0;

            CheckItemInfo();
        }

        if (Time.frameCount % 20 == 0) {
            UpdateBarHP();
            UpdateBarEnergy();
            UpdateBarFood();
        }
    }

    /// <summary>
    /// Shows the resource's name and how much use it has left, useCountToDestroy over useCountMax:
    /// 3 of 10 shows 0.3. The bow checks a fixed 2-unit ray instead of its own reach.
    /// </summary>
    void CheckItemInfo() {
        WeaponObject w = GetCurrentWeaponObject();

        if (w.weaponType != Weapon.BOW) {
            Res res = ResourceManager.Instance.GetResFromRay(w.damageDistance);
            if (res != null) {
                GameManager.Instance.SetObjectInfoGUI(ResourceManager.Instance.GetResourceName(res.resType), ((float)res.useCountToDestroy) / ((float)res.useCountMax));
            } else {
                GameManager.Instance.HideObjectInfoGUI();
            }
        } else {
            Res res = ResourceManager.Instance.GetResFromRay(2f);
            if (res != null) {
                GameManager.Instance.SetObjectInfoGUI(ResourceManager.Instance.GetResourceName(res.resType), ((float)res.useCountToDestroy) / ((float)res.useCountMax));
            } else {
                GameManager.Instance.HideObjectInfoGUI();
            }
        }
    }



    /// <summary>
    /// Called from WeaponObject.Fire; the bow gathers nothing. The fishing pole works only while
    /// inWater is set by a Water trigger, else it shows a message and stops.
    /// </summary>
    public void GetResource() {
        WeaponObject w = GetCurrentWeaponObject();
        if (currentWeapon != Weapon.FISHPOLE) {
            if (currentWeapon != Weapon.BOW) {
                InventoryController.Instance.AddItem(ResourceManager.Instance.GetItemFromRay(actionDistance, w.stoneDamage, w.treeDamage, weaponForce));
                // 1 is above the 0.9 threshold, so the next UpdateGUI refreshes the item info at
                // once.
                updateGUITimer = 1;
            }
        } else {
            if (!inWater) {
                MsgManager.Instance.AddMsg("没有水...");
                return;
            }
            StartCoroutine(Fishing());
        }
    }

    /// <summary>
    /// Random.Range with ints leaves out the max, so a is 0 or 1: after 1.5 seconds there is a
    /// one-in-two chance of one fish.
    /// </summary>
    IEnumerator Fishing() {
        yield return new WaitForSeconds(1.5f);
        int a = Random.Range(0, 2);
        if (a > 0) {
            GameManager.Instance.sndFX.Play();
            InventoryController.Instance.AddItem(new Item(ResType.FISH_09, a));
        } else {
            MsgManager.Instance.AddMsg("运气不好");
        }

    }

    void WeaponAction() {
        WeaponObject w = GetCurrentWeaponObject();
        if (w != null) {
            if (w.canFire) {
                Fire();
            }
        }
    }

    /// <summary>
    /// The bow casts a ray of actionDistance and hits only Animal-tagged colliders with a Bot. Its
    /// damage falls from weaponForce at point-blank to half at full range: with reach 20, force 10
    /// and a hit at 10, (20 - 5) / 20 * 10 = 7.5, truncated to 7. Other weapons test a 0.7 sphere
    /// actionDistance ahead on animalLayer and give the first collider full weaponForce.
    /// </summary>
    public void WeaponDamageRayHit() {
        if (GetCurrentWeaponObject().weaponType == Weapon.BOW) {
            RaycastHit hit;
            if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, actionDistance)) {
                if (hit.collider.tag == "Animal") {
                    Bot bot = hit.transform.GetComponent<Bot>();
                    if (bot != null) {

                        bowDamagePool = ((actionDistance - (hit.distance/2f)) / actionDistance * weaponForce);
                        bot.Damage((int)bowDamagePool);
                        Debug.Log((actionDistance - (hit.distance / 2f)) / actionDistance * weaponForce);
                    }
                }
            }
        } else {
            hitResult =Physics.OverlapSphere(playerCamera.transform.forward.normalized * actionDistance + playerCamera.transform.position, 0.7f, animalLayer);
            if (hitResult != null && hitResult.Length != 0) {
                Debug.Log("Hit");
                Bot bot = hitResult[0].GetComponent<Bot>();
                Debug.Log(bot);
                if (bot != null) {
                    bot.Damage(weaponForce);
                }
            }
        }

    }

    /// <summary>
    /// Editor marker at the melee sphere's center, drawn with radius 1 instead of 0.7.
    /// </summary>
    void OnDrawGizmos() {
        if (GetCurrentWeaponObject() != null) {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(playerCamera.transform.forward * actionDistance + playerCamera.transform.position, 1f);
        }
    }

    void CheckUnderWaterState() {
        return;
    }

    /// <summary>
    /// Set up in the inspector, one entry per Weapon value in the weapons array.
    /// </summary>
    [System.Serializable]
    public class WeaponObject {
        public Sprite sprite;
        public Weapon weaponType;
        public int num = 1000;
        public GameObject model;
        public int stoneDamage;
        public int treeDamage;
        public float damageDistance;
        public int weaponForce;
        public GameObject bullet;
        public string animFire;
        public float delay;
        public AudioSource snd;
        Vector3 _direction;
        public float reloardTime = 1f;

        public float requiredEnergy = 0.1f;
        public bool canFire = true;

        /// <summary>
        /// Showing or hiding the weapon also sets canFire back to true.
        /// </summary>
        public void SetActive(bool isActive) {
            if (model != null) {
                model.SetActive(isActive);
            }
            canFire = true;
        }

        /// <summary>
        /// Stores the direction for SpawnProjectile, then works through
        /// GameManager.Instance.playerController, so that must be this controller: hit trigger,
        /// animal damage, then gathering.
        /// </summary>
        public void Fire(Vector3 direction) {
            if (snd != null) {
                snd.Play();
            }
            _direction = direction;

            GameManager.Instance.playerController.anim.SetTrigger("Hit");
            GameManager.Instance.playerController.WeaponDamageRayHit();
            GameManager.Instance.playerController.GetResource();
        }

        /// <summary>
        /// Places the bullet one unit from the model along the last fire direction, facing it;
        /// false when no bullet is set.
        /// </summary>
        public bool SpawnProjectile() {
            if (bullet != null) {
                Instantiate(bullet, model.transform.position + (_direction), Quaternion.LookRotation(_direction));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The animator layer is found by the animFire name; weight 1 shows it and 0 hides it.
        /// </summary>
        public void ActivateWeaponLayer() {
            GameManager.Instance.playerController.anim.SetLayerWeight(GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 1f);
        }
        public void DeactivateWeaponLayer() {
            GameManager.Instance.playerController.anim.SetLayerWeight(GameManager.Instance.playerController.anim.GetLayerIndex(animFire), 0f);
        }
    }

    /// <summary>
    /// A sphere of the capsule's radius swept down from the center by half the height minus the
    /// radius plus 0.1 reaches 0.1 below the capsule's bottom: height 2 and radius 0.5 give 0.6. It
    /// checks all layers and ignores triggers.
    /// </summary>
    bool IsOnGround() {
        RaycastHit hit;
        return Physics.SphereCast(transform.position, m_Capsule.radius, Vector3.down, out hit, m_Capsule.height / 2f - m_Capsule.radius + 0.1f, -1, QueryTriggerInteraction.Ignore);
    }

    [System.Serializable]
    public enum Weapon {
        AXE,
        PICK,
        KNIFE,
        SWORD,
        BOW,
        ARM,
        FISHPOLE
    }

    /// <summary>
    /// Entering a Water trigger allows fishing and tells other components on this object to switch
    /// step sounds.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Water")) {
            inWater = true;
            gameObject.SendMessage("ChangeStepSound", inWater);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Water")) {
            inWater = false;
            gameObject.SendMessage("ChangeStepSound", inWater);
        }
    }

    bool inWater = false;
    public void SetUnderWaterEnv(bool isUnderWater) {
        if (GameManager.Instance.waterPlaneReflective != null && GameManager.Instance.waterPlaneUnderWater != null) {

        }
    }

    /// <summary>
    /// Goes through the GameManager's controller so the gold text, level and level-up screen update
    /// together.
    /// </summary>
    public void AddGold(int addedGold) {
        player.gold += addedGold;
        MsgManager.Instance.AddMsg("+" + addedGold.ToString() + " 金币");
        GameManager.Instance.playerController.UpdateTxtGold();
        GameManager.Instance.sndGetCoins.Play();
    }


    /// <summary>
    /// The heartbeat plays below 0.5 hp and stops at or above it. At 0 or less, hp is set to 0, the
    /// heartbeat stops and the GameManager handles death. The bar refresh then shakes the bar,
    /// since its fill now differs from hp.
    /// </summary>
    public void Damage(float damage) {
        StartCoroutine(BlinkHitScreen());
        player.hp -= damage;
        if (player.hp < 0.5f) {
            if (!GameManager.Instance.sndHeartbeat.isPlaying) {
                GameManager.Instance.sndHeartbeat.Play();
            }
        } else {
            if (GameManager.Instance.sndHeartbeat.isPlaying) {
                GameManager.Instance.sndHeartbeat.Stop();
            }
        }
        if (player.hp <= 0) {
            player.hp = 0;
            GameManager.Instance.sndHeartbeat.Stop();
            GameManager.Instance.PlayerDie();
        }
        UpdateBarHP();
        GameManager.Instance.sndHit.Play();
    }
}
