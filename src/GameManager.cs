/*
 * Runs the scene's game flow from one MonoBehaviour. Awake publishes it through a static Instance,
 * spawns the island and wires the stats tab buttons. Start then either flags the tutorial for a
 * new game or restores saved state from PlayerPrefs. Menu methods switch UI panels and canvases on
 * and off, while coroutines started by name animate the camera's BlurOptimized effect and
 * Time.timeScale for pause, death, level up, sleep and the opening fade. Saving writes spawned
 * 'Res' objects, the player profile as JSON and the inventory under indexed PlayerPrefs keys,
 * which GameLoad and LoadPlayerPrefs read back in the same layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class GameManager : MonoBehaviour
{
    public GameObject botHealthBarPrefab;

    public GameObject useButtonObject;
    public Button useButton;
    public GameObject island;
    public Sprite btnCraft;
    public Sprite btnArm;
    public Sprite btnWeapon;
    public Image btnAction;

    [Header("SOUNDS")]
    public AudioSource sndFX;
    public AudioSource sndEvent;
    public AudioSource sndCraft;
    public AudioSource sndHeartbeat;
    public AudioSource sndGetCoins;
    public AudioSource sndEat;
    public AudioSource sndHit;
    public AudioSource sndDie;
    public AudioSource sndSleep;
    public AudioSource sndJump;
    public AudioSource sndCutTree;
    public AudioSource sndMine;
    public AudioSource sndPunch;
    public AudioSource sndLvlUp;

    
    /// <summary>
    /// Set in Start when the 'newgame' pref is 1; ScreenStartGameBlur reads it once after the
    /// opening fade and clears it.
    /// </summary>
    private bool showTutor = false;
    //SINGLETON
    static GameManager _instance;
    //PUBLIC
    public static GameManager Instance
    {
        // Returns the instance assigned in Awake: null before any Awake has run, and replaced by a
        // later GameManager's Awake.
        get { return _instance; }
    }
    //ENVIRONMENT

    public GameObject waterPlaneReflective;
    public GameObject waterPlaneUnderWater;
    public Camera mainCamera;
    public Material skybox;
    public Color envFogColor;
    public Color underWaterFogColor;
    public Color underWaterBackColor;

    //OBJECTS
    public PlayerController playerController;
    public BotController botController;

    public Canvas canvasGame;
    public Canvas canvasControllers;
    public Canvas canvasPause;
    public Canvas canvasDie;
    public Canvas canvasLvlUp;
    public Text lvlupTxt;
    //gui
    public GameObject panelInfoRes;
    public Text resInfoText;
    public Image resInfoProgress;
    /// <summary>
    /// Seconds left before CheckResInfoGUI hides panelInfoRes; SetObjectInfoGUI sets it to 1 and
    /// HideObjectInfoGUI sets it to 0.
    /// </summary>
    private float resInfoTimer;
    public GameObject panelPlayerInfo;
    public GameObject panelCraft;
    public GameObject panelProgress;
    public GameObject panelSlots;
    public GameObject panelStatistics;

    public GameObject panelInventory;
    public GameObject panelInventoryItemInfo;
    public GameObject panelMap;

    public GameObject btnStatistics;
    public GameObject btnInventory;
    public GameObject btnMap;
    public Image mapImage;
    /// <summary>
    /// Texture read back from the map camera by InitMap, kept so the next InitMap can destroy it
    /// along with its sprite.
    /// </summary>
    Texture2D mapTexture;
    public Camera mapCamera;
    public Transform default_start_position;
    public ItemInfoPanel itemPanel;
    /// <summary>
    /// Last tab chosen in OpenStats; OpenPlayerInfo reopens this tab, so the panel remembers it
    /// between openings.
    /// </summary>
    public StatsType currentStats = StatsType.STATISTICS;
    public Image craftProgress;
    public GameObject savedScreen;
    /// <summary>
    /// Set by PlayerDie and not cleared in this class; ScreenBlurOn reads it to show canvasDie
    /// instead of canvasPause.
    /// </summary>
    private bool isDie;
    /// <summary>
    /// Indexed by tutorial step. ShowTutorByID walks tutorArrows.Length entries and indexes
    /// tutorTxt and tutorBlack with the same index, so those two arrays need at least as many
    /// entries. OnChinesization also writes tutorTxt[0] through tutorTxt[25].
    /// </summary>
    public GameObject[] tutorArrows;
    public GameObject[] tutorTxt;
    public GameObject[] tutorBlack;
    /// <summary>
    /// Current tutorial step, starting at 0; NextTutor increments it and passes it to
    /// ShowTutorByID.
    /// </summary>
    private int tutId;
    public GameObject TutorNext;
    public Canvas canvasTutor;
    public Text Loading;

    /// <summary>
    /// Peak blurSize used by every blur fade in and out below.
    /// </summary>
    float screenBlurSize = 12;
    /// <summary>
    /// Selects which of the three tabs OpenStats shows.
    /// </summary>
    [System.Serializable]
    public enum StatsType
    {
        STATISTICS,
        INVENTORY,
        MAP
    }

    /// <summary>
    /// Fills itemPanel for the inventory slot at index. A NULL type returns before the slot is
    /// read; otherwise index must be a valid position in InventoryController.Instance.playerItems.
    /// </summary>
    public void ShowItemInfo(ResType resType, int index)
    {
        if (resType == ResType.NULL)
        {
            return;
        }
        itemPanel.ShowItemInfo(ResourceManager.Instance.GetResourceIcon(resType),ResourceManager.Instance.GetResourceName(resType), ResourceManager.Instance.GetResourceInfo(resType), InventoryController.Instance.playerItems[index].amount, index);
    }

    /// <summary>
    /// Shows one of the three tab panels and hides the other two. The chosen tab button gets alpha
    /// 1 and the rest alpha 0, so only the active tab is drawn highlighted.
    /// </summary>
    void OpenStats(StatsType statsType)
    {
        Debug.Log("lordetec--打开头像信息栏");
        currentStats = statsType;
        switch (statsType)
        {
            case StatsType.STATISTICS:
                panelStatistics.SetActive(true);
                panelInventory.SetActive(false);
                panelMap.SetActive(false);
                btnStatistics.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                btnInventory.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnMap.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
            case StatsType.INVENTORY:
                // The inventory is rebuilt before its panel becomes visible.
                InventoryController.Instance.InitInventory();
                panelStatistics.SetActive(false);
                panelInventory.SetActive(true);
                panelMap.SetActive(false);
                btnStatistics.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnInventory.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                btnMap.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
            case StatsType.MAP:
                // The map is re-rendered on every switch to this tab, so it shows the camera's
                // view at that moment.
                InitMap(mapCamera);
                panelStatistics.SetActive(false);
                panelInventory.SetActive(false);
                panelMap.SetActive(true);
                btnStatistics.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnInventory.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnMap.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                break;
        }
    }

    /// <summary>
    /// Renders cam once into its target texture and copies the pixels into mapImage.
    /// cam.targetTexture must be set, because its width and height size the new texture.
    /// </summary>
    void InitMap(Camera cam)
    {
        // Fog is turned off for the map render and turned on again at the end.
        RenderSettings.fog = false;
        // ReadPixels copies from whatever RenderTexture is active, so the camera's target is made
        // active for the read and the previous one is put back afterwards.
        RenderTexture activeTexture = RenderTexture.active;
        RenderTexture.active = cam.targetTexture;
        cam.Render();
        // Every call makes a new Texture2D and Sprite; the previous ones are destroyed first.
        if (mapTexture != null) { Destroy(mapImage.sprite); Destroy(mapTexture); }
        Texture2D image = mapTexture = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
        image.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        // Apply uploads the pixels just read to the GPU so the sprite can draw them.
        image.Apply();
        RenderTexture.active = activeTexture;
        // Sprite.Create reads the pivot as a 0 to 1 fraction: (0.5, 0.5) is the center.
        mapImage.sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
        RenderSettings.fog = true;
    }

    public void CameraShake()
    {
        StartCoroutine("CameraShakeC");
    }

    /// <summary>
    /// Shakes Camera.main around its starting local position for about one second. i falls from 1
    /// by each frame's deltaTime and scales a random offset of length at most 0.4, so at i = 0.5
    /// the offset is at most 0.2. When the loop ends, the position is reset to the start.
    /// </summary>
    IEnumerator CameraShakeC()
    {
        Vector3 _ogPosition = Camera.main.transform.localPosition;
        Vector3 _shakeOffset = Vector3.zero;
        float maxOffset = 0.4F;
        for (float i = 1f; i > 0f; i -= Time.deltaTime)
        {
            _shakeOffset = Random.insideUnitSphere * i * maxOffset;
            Camera.main.transform.localPosition = _ogPosition + _shakeOffset;
            yield return null;
        }
        Camera.main.transform.localPosition = _ogPosition;
    }

    /// <summary>
    /// Both states keep the craft panel open and player info closed; isActive only swaps the recipe
    /// slots for the progress panel. While panelProgress is active, OpenCraftMenu and
    /// OpenPlayerInfo do nothing.
    /// </summary>
    public void ShowCraftProgress(bool isActive)
    {
        if (isActive)
        {
            panelPlayerInfo.SetActive(false);
            panelCraft.SetActive(true);
            panelSlots.SetActive(false);
            panelProgress.SetActive(true);
        }
        else
        {
            panelPlayerInfo.SetActive(false);
            panelCraft.SetActive(true);
            panelSlots.SetActive(true);
            panelProgress.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the craft panel. A call while it is open closes it and turns the controller canvas
    /// back on. Opening hides the controllers, then has ResourceManager show the current recipe
    /// group's buttons before initializing the recipes.
    /// </summary>
    public void OpenCraftMenu()
    {
        // Nothing happens while crafting is in progress.
        if (panelProgress.activeInHierarchy)
        {
        }
        else
        {
            if (panelCraft.activeInHierarchy)
            {
                canvasGame.enabled = false;
                canvasControllers.enabled = true;
                canvasGame.enabled = true;
                panelPlayerInfo.SetActive(false);
                panelCraft.SetActive(false);
                return;
            }
            canvasControllers.enabled = false;
            panelPlayerInfo.SetActive(false);
            panelCraft.SetActive(true);
            ResourceManager.Instance.ShowRecBtn(ResourceManager.Instance.currentRecipiesMenu);
            ResourceManager.Instance.InitRecepies();

        }
    }

    /// <summary>
    /// Toggles the player info panel the same way as OpenCraftMenu. It reopens the tab saved in
    /// currentStats and refreshes the player's stats after the panel is shown.
    /// </summary>
    public void OpenPlayerInfo()
    {
        if (panelProgress.activeInHierarchy)
        {
        }
        else
        {
            if (panelPlayerInfo.activeInHierarchy)
            {
                canvasGame.enabled = false;
                canvasControllers.enabled = true;
                canvasGame.enabled = true;
                panelPlayerInfo.SetActive(false);
                panelCraft.SetActive(false);
                return;
            }
            // The saved tab is set up before the panel itself appears.
            OpenStats(currentStats);
            canvasControllers.enabled = false;
            panelPlayerInfo.SetActive(true);
            panelCraft.SetActive(false);
            playerController.UpdatePlayerPanelStats();
        }
    }

    /// <summary>
    /// Shows the resource info panel. The text is passed through
    /// ResourceManager.OnSwitchToChinesization, and progress sets the Image fill, which spans 0 to
    /// 1. Resetting the timer to 1 keeps the panel up for about one second after the last call.
    /// </summary>
    public void SetObjectInfoGUI(string info, float progress)
    {
        panelInfoRes.SetActive(true);
        Debug.Log("lordetec--ResInfo--" + info);
        resInfoText.text = ResourceManager.Instance.OnSwitchToChinesization(info);
        resInfoProgress.fillAmount = progress;
        resInfoTimer = 1;
    }

    /// <summary>
    /// Doesn't hide the panel itself: the timer at 0 drops below 0 on the next Update, and
    /// CheckResInfoGUI hides it then.
    /// </summary>
    public void HideObjectInfoGUI()
    {
        resInfoTimer = 0;
    }

    /// <summary>
    /// Runs before Start. It sets the singleton so other scripts can reach Instance, spawns a copy
    /// of the island prefab and hooks the three tab buttons to OpenStats.
    /// </summary>
    void Awake()
    {
        _instance = this;
        GameObject.Instantiate(island);
        btnStatistics.GetComponent<Button>().onClick.AddListener(delegate {
            OpenStats(StatsType.STATISTICS);
        });
        btnInventory.GetComponent<Button>().onClick.AddListener(delegate {
            OpenStats(StatsType.INVENTORY);
        });
        btnMap.GetComponent<Button>().onClick.AddListener(delegate {
            OpenStats(StatsType.MAP);
        });
    }

    /// <summary>
    /// Start order: canvas scaling and the player info labels come first, then either the tutorial
    /// flag for a new game or the save load, then the remaining labels, the per-layer cull
    /// distances and the opening blur fade.
    /// </summary>
    void Start()
    {
        OnMatchCanvas();
        OnChinesizationPanelInfo();
        // Only logs the craft panel's ancestors; nothing is changed.
        OnFindParent(panelCraft.transform);
        // A 'newgame' value of 1 starts the tutorial and skips loading. Any other value, including
        // the default 0 when the key is absent, loads saved state.
        if (PlayerPrefs.GetInt("newgame") == 1)
        {
            showTutor = true;
        }
        else
        {
            showTutor = false;
            // Saved objects are spawned right away, while the profile and inventory are restored
            // 0.2 s later through Invoke by method name.
            Invoke("LoadPlayerPrefs", 0.2f);
            GameLoad();
        }

        OnChinesization();
        SetCameraLayerCullDistances();
        StartCoroutine("ScreenStartGameBlur");
    }

    void Update()
    {
        CheckResInfoGUI();
    }

    /// <summary>
    /// Counts the timer down by scaled deltaTime and hides the panel once it drops below 0. At 60
    /// fps a timer of 1 runs out after about 60 frames. While Time.timeScale is 0, deltaTime is 0,
    /// so the panel stays up during a pause.
    /// </summary>
    private void CheckResInfoGUI()
    {
        resInfoTimer -= Time.deltaTime;
        if (resInfoTimer < 0)
        {
            panelInfoRes.SetActive(false);
        }
    }

    /// <summary>
    /// Sets per-layer cull distances on the main camera. The array has one slot for each of Unity's
    /// 32 layers, and a slot left at 0 falls back to the camera's far clip plane. Layer 8 objects
    /// vanish beyond 100 units and layer 9 objects beyond 200.
    /// </summary>
    void SetCameraLayerCullDistances()
    {
        var distances = new float[32];
        distances[8] = 100;
        distances[9] = 200;

        mainCamera.layerCullDistances = distances;
    }

    /// <summary>
    /// Reads the object list written by GameSave. so_num gives the count, and entry i uses the keys
    /// 'so_' + i + 'type', 'px', 'py', 'pz', 'rx', 'ry' and 'rz', such as 'so_3py'. A missing float
    /// reads as 0, and each entry is spawned by InstRes.
    /// </summary>
    void GameLoad()
    {

        int _count = PlayerPrefs.GetInt("so_num", 0);
        for (int i = 0; i < _count; i++)
        {
            string _type = PlayerPrefs.GetString("so_" + i.ToString() + "type");
            Vector3 _pos = new Vector3(PlayerPrefs.GetFloat("so_" + i.ToString() + "px", 0),
                                       PlayerPrefs.GetFloat("so_" + i.ToString() + "py", 0),
                                       PlayerPrefs.GetFloat("so_" + i.ToString() + "pz", 0));
            // Rotation is stored as Euler angles in degrees and rebuilt into a quaternion here.
            Quaternion _rot = Quaternion.Euler(PlayerPrefs.GetFloat("so_" + i.ToString() + "rx", 0),
                                               PlayerPrefs.GetFloat("so_" + i.ToString() + "ry", 0),
                                               PlayerPrefs.GetFloat("so_" + i.ToString() + "rz", 0));

            Debug.Log("LOAD " + _type);
            InstRes(_type, _pos, _rot);
        }
    }

    /// <summary>
    /// Spawns the prefab of the first resource that has a prefab and whose type name equals
    /// resType; a name with no match spawns nothing.
    /// </summary>
    void InstRes(string resType, Vector3 pos, Quaternion rot)
    {
        foreach (ResourceItem _res in ResourceManager.Instance.resources)
        {
            if (_res.prefab != null)
            {
                if (resType == _res.resType.ToString())
                {
                    Instantiate(_res.prefab, pos, rot);
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Collects scene objects tagged 'Res' that carry a Res component and leaves out the seven
    /// listed types. The rest go under the indexed so_ keys that GameLoad reads, followed by the
    /// player profile and inventory, and PlayerPrefs.Save then writes everything to storage.
    /// </summary>
    public void GameSave()
    {
        ShowAD();
        PlayerPrefs.SetInt("haveSave", 1);
        savedScreen.SetActive(true);

        GameObject[] spawnedObjects = GameObject.FindGameObjectsWithTag("Res");
        List<GameObject> saveObjList = new List<GameObject>();

        foreach (GameObject _obj in spawnedObjects)
        {
            Res _res = _obj.GetComponent<Res>();
            if (_res != null)
            {
                // Objects of these types are not written, so GameLoad doesn't respawn them.
                if (_res.resType == ResType.TIMBER_30 ||
                    _res.resType == ResType.COAL_06 ||
                    _res.resType == ResType.FLINT_11 ||
                    _res.resType == ResType.MINT_34 ||
                    _res.resType == ResType.COCONUT_33 ||
                    _res.resType == ResType.STONE_26 ||
                    _res.resType == ResType.SUNFLOWER_SEED_27)
                {

                }
                else
                {
                    saveObjList.Add(_obj);
                }
            }

        }
        // The count is written before the entries. Keys left from a larger earlier save stay
        // stored but lie past the new so_num, so GameLoad never reads them.
        PlayerPrefs.SetInt("so_num", saveObjList.Count);
        for (int i = 0; i < saveObjList.Count; i++)
        {
            Res _res = saveObjList[i].GetComponent<Res>();

            PlayerPrefs.SetString("so_" + i.ToString() + "type", _res.resType.ToString());
            PlayerPrefs.SetFloat("so_" + i.ToString() + "px", saveObjList[i].transform.position.x);
            PlayerPrefs.SetFloat("so_" + i.ToString() + "py", saveObjList[i].transform.position.y);
            PlayerPrefs.SetFloat("so_" + i.ToString() + "pz", saveObjList[i].transform.position.z);
            PlayerPrefs.SetFloat("so_" + i.ToString() + "rx", saveObjList[i].transform.rotation.eulerAngles.x);
            PlayerPrefs.SetFloat("so_" + i.ToString() + "ry", saveObjList[i].transform.rotation.eulerAngles.y);
            PlayerPrefs.SetFloat("so_" + i.ToString() + "rz", saveObjList[i].transform.rotation.eulerAngles.z);

            Debug.Log("SAVE " + _res.resType);
        }
        SavePlayerPrefs();

        PlayerPrefs.Save();
        MsgManager.Instance.AddMsg("已保存");
    }

    /// <summary>
    /// Copies the player's current transform into the profile before serializing it, so the JSON
    /// carries the position and rotation that LoadPlayerPrefs restores. Inventory slots go under
    /// invCount, with 'inv_t' + i holding the type name and 'inv_n' + i the amount.
    /// </summary>
    private void SavePlayerPrefs()
    {
        playerController.player.savedPosition = playerController.transform.position;
        playerController.player.savedRotation = playerController.transform.eulerAngles;

        string profileJson = JsonUtility.ToJson(playerController.player);
        PlayerPrefs.SetString("profile", profileJson);

        PlayerPrefs.SetInt("invCount", InventoryController.Instance.playerItems.Count);
        for (int i = 0; i < InventoryController.Instance.playerItems.Count; i++)
        {
            PlayerPrefs.SetString("inv_t" + i.ToString(), InventoryController.Instance.playerItems[i].resType.ToString());
            PlayerPrefs.SetInt("inv_n" + i.ToString(), InventoryController.Instance.playerItems[i].amount);
        }
    }

    /// <summary>
    /// Builds the profile with CreateInstance and FromJsonOverwrite because PlayerProfile derives
    /// from ScriptableObject, which JsonUtility.FromJson can't create. It then moves the player to
    /// the saved transform and refills the inventory.
    /// </summary>
    private void LoadPlayerPrefs()
    {
        PlayerProfile player = ScriptableObject.CreateInstance<PlayerProfile>();
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("profile"), player);
        playerController.player = player;
        playerController.transform.position = playerController.player.savedPosition;
        playerController.transform.eulerAngles = playerController.player.savedRotation;

        int _invCount = PlayerPrefs.GetInt("invCount",0);
        for (int i = 0; i < _invCount; i++)
        {
            string _type = PlayerPrefs.GetString("inv_t" + i.ToString());
            int _num = PlayerPrefs.GetInt("inv_n" + i.ToString());
            // Each saved slot is added once for every resource whose type name matches; a name
            // with no match is dropped.
            foreach (ResourceItem _res in ResourceManager.Instance.resources)
            {
                if (_type == _res.resType.ToString())
                {
                    InventoryController.Instance.AddItem(_res.resType, _num);
                }
            }
        }
        // The gold text and stats panel are refreshed after the profile object has been replaced.
        playerController.UpdateTxtGold();
        playerController.UpdatePlayerPanelStats();
    }
    /// <summary>
    /// Stops both fades before starting one, so toggling pause mid-fade doesn't leave two
    /// coroutines writing blurSize. StopCoroutine by name only reaches coroutines that were started
    /// by name, as these are.
    /// </summary>
    public void SetPause(bool isPause)
    {
        StopCoroutine("ScreenBlurOn");
        StopCoroutine("ScreenBlurOff");
        if (isPause)
            StartCoroutine("ScreenBlurOn");
        else
            StartCoroutine("ScreenBlurOff");
    }

    /// <summary>
    /// Swaps the visible canvases, ramps blurSize from 0 toward screenBlurSize over 0.5 s of scaled
    /// time, then freezes the game with timeScale 0. With a deltaTime of 0.1, the values set are 0,
    /// 2.4, 4.8, 7.2 and 9.6 before t reaches 0.5.
    /// </summary>
    IEnumerator ScreenBlurOn()
    {
        // After PlayerDie, the death canvas is shown instead of the pause canvas.
        if (isDie)
        {
            canvasGame.enabled = false;
            canvasPause.enabled = false;
            canvasControllers.enabled = false;
            canvasDie.enabled = true;
        }
        else
        {
            canvasGame.enabled = false;
            canvasPause.enabled = true;
            canvasControllers.enabled = false;
        }
        
        BlurOptimized blur = mainCamera.GetComponent<BlurOptimized>();
        blur.blurSize = 0;
        blur.enabled = true;
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            blur.blurSize = t * 2 * screenBlurSize;
            yield return null;
        }
        // Time is frozen only after the fade, because the loop advances by Time.deltaTime, which
        // is 0 from this point on.
        Time.timeScale = 0.0f;
    }
    /// <summary>
    /// Marks death before the fade starts so ScreenBlurOn picks canvasDie.
    /// </summary>
    public void PlayerDie()
    {
        isDie = true;
        StartCoroutine("ScreenBlurOn");
        sndDie.Play();
    }
    /// <summary>
    /// Restores the HUD and timeScale 1 first, then ramps blurSize down from screenBlurSize over
    /// 0.5 s and disables the blur.
    /// </summary>
    IEnumerator ScreenBlurOff()
    {
        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;
        // timeScale must be back at 1 before the loop; otherwise deltaTime stays 0 and t never
        // reaches 0.5.
        Time.timeScale = 1.0f;
        BlurOptimized blur = mainCamera.GetComponent<BlurOptimized>();
        blur.blurSize = screenBlurSize;
        for (float t = 0; t < 0.5f; t += Time.deltaTime)
        {
            blur.blurSize = screenBlurSize - (t * 2 * screenBlurSize);
            yield return null;
        }
        blur.enabled = false;
    }
    /// <summary>
    /// Opening fade. The gameplay canvases stay hidden while blurSize falls from 12 to 0 over one
    /// second (6 at t = 0.5). Then they return and, for a new game, the tutorial starts at the
    /// current step.
    /// </summary>
    IEnumerator ScreenStartGameBlur()
    {
        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;
        Time.timeScale = 1.0f;
        BlurOptimized blur = mainCamera.GetComponent<BlurOptimized>();
        blur.enabled = true;
        blur.blurSize = screenBlurSize;
        for (float t = 0; t < 1f; t += Time.deltaTime)
        {
            blur.blurSize = screenBlurSize - (t * screenBlurSize);
            yield return null;
        }
        blur.enabled = false;
        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        if (showTutor)
        {
            // ShowTutorByID ends by setting timeScale back to 1 whenever the step is in range.
            Time.timeScale = 0;
            canvasTutor.enabled = true;
            showTutor = false;
            TutorNext.SetActive(true);
            ShowTutorByID(tutId);
        }    }

    /// <summary>
    /// Advances the tutorial one step and, at fixed step numbers, drives the same UI methods: 11
    /// opens player info, 12 switches it to the inventory tab, 15 closes it, 16 opens the craft
    /// menu on the tools group, 18 opens the first recipe, 19 closes the craft menu, 20 shows only
    /// the pause canvas and 21 restores the HUD.
    /// </summary>
    public void NextTutor()
    {
        tutId += 1;
        if(tutId == 11)
        {
            OpenPlayerInfo();
        }
        if(tutId == 12)
        {
            OpenStats(StatsType.INVENTORY);
        }
        if(tutId == 15)
        {
            OpenPlayerInfo();
            canvasTutor.enabled = false;
            canvasTutor.enabled = true;
        }
        if(tutId == 16)
        {
            // The group is set before OpenCraftMenu so that the tools buttons are the ones shown.
            ResourceManager.Instance.currentRecipiesMenu = ResourceManager.RecipiesType.TOOLS;
            OpenCraftMenu();
        }
        if(tutId == 18)
        {
            ResourceManager.Instance.OpenRecipePanel(0, true);
        }
        if(tutId == 19)
        {
            OpenCraftMenu();
            canvasTutor.enabled = false;
            canvasTutor.enabled = true;
        }
        if(tutId == 20)
        {
            canvasGame.enabled = false;
            canvasControllers.enabled = false;
            canvasTutor.enabled = false;
            canvasPause.enabled = true;
            canvasTutor.enabled = true;
        }
        if(tutId == 21)
        {
            canvasControllers.enabled = true;
            canvasGame.enabled = true;
            canvasTutor.enabled = false;
            canvasPause.enabled = false;
            canvasTutor.enabled = true;
        }
        ShowTutorByID(tutId);
    }
    /// <summary>
    /// Shows the arrow, text and overlay objects for step id and hides every other entry, skipping
    /// null slots. An id past the last arrow ends the tutorial: the objects in all three arrays are
    /// destroyed, the tutorial canvas is hidden and 'newgame' is set to 0, so the next Start loads
    /// a save.
    /// </summary>
    void ShowTutorByID(int id)
    {
        if (id >= tutorArrows.Length)
        {
            foreach (GameObject g in tutorArrows)
            {
                Destroy(g);
            }
            foreach (GameObject g in tutorBlack)
            {
                Destroy(g);
            }
            foreach (GameObject g in tutorTxt)
            {
                Destroy(g);
            }
            canvasTutor.enabled = false;
            PlayerPrefs.SetInt("newgame", 0);
            ShowAD();
            return;
        }
        for (int i = 0; i < tutorArrows.Length; i++)
        {
            if (tutorArrows[i] != null)
            {
                if (i == id)
                {
                    tutorArrows[i].SetActive(true);
                }
                else
                {
                    tutorArrows[i].SetActive(false);
                }
            }
            if (tutorTxt[i] != null)
            {
                if (i == id)
                {
                    tutorTxt[i].SetActive(true);
                }
                else
                {
                    tutorTxt[i].SetActive(false);
                }
            }
            if (tutorBlack[i] != null)
            {
                if (i == id)
                {
                    tutorBlack[i].SetActive(true);
                }
                else
                {
                    tutorBlack[i].SetActive(false);
                }
            }
        }
        Time.timeScale = 1;
    }
    public void ShowLvlUpScreen()
    {
        StartCoroutine("ScreenLvlUp");
    }

    /// <summary>
    /// Level-up sequence: blur in over 0.5 s, hide the HUD, wait 0.2 s, show canvasLvlUp for 2 s,
    /// then restore the HUD and blur out over 0.5 s. Unlike the pause fades, t grows after each
    /// yield, so the first frame shows blurSize 0 and the fade lasts one frame longer.
    /// </summary>
    IEnumerator ScreenLvlUp()
    {
        sndLvlUp.Play();
        ShowAD();
        BlurOptimized blur = mainCamera.GetComponent<BlurOptimized>();
        blur.blurSize = 0;
        blur.enabled = true;
        float t = 0;
        while (t < 0.5f)
        {
            blur.blurSize = t * 2 * screenBlurSize;
            yield return null;
            t += Time.deltaTime;
        }
        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;
        // lvlupTxt is filled with the player's xp value.
        lvlupTxt.text = playerController.player.xp.ToString();
        yield return new WaitForSeconds(0.2f);
        canvasLvlUp.enabled = true;
        yield return new WaitForSeconds(2f);
        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;
        canvasLvlUp.enabled = false;
        blur.blurSize = screenBlurSize;
        t = 0;
        while (t < 0.5f)
        {
            blur.blurSize = screenBlurSize - (t * 2 * screenBlurSize);
            yield return null;
            t += Time.deltaTime;
        }
        blur.enabled = false;
    }
    /// <summary>
    /// Both buttons show the Loading text and then load a scene by name; 'game' and 'menu' must be
    /// in the build's scene list.
    /// </summary>
    public void BtnReplay()
    {
        Loading.enabled = true;
        SceneManager.LoadScene("game");
    }
    public void BtnMenu()
    {
        Loading.enabled = true;
        SceneManager.LoadScene("menu");
    }
    public void Sleep()
    {
        StartCoroutine("ScreenSleep");
    }

    /// <summary>
    /// Uses the same blur in and out as ScreenLvlUp, with the HUD hidden in between. WaitForSeconds
    /// counts scaled time, so 1.35 s at timeScale 0.2 lasts about 6.75 s of real time before speed
    /// returns to 1.
    /// </summary>
    IEnumerator ScreenSleep()
    {
        sndSleep.Play();
        BlurOptimized blur = mainCamera.GetComponent<BlurOptimized>();
        blur.blurSize = 0;
        blur.enabled = true;
        float t = 0;
        while (t < 0.5f)
        {
            blur.blurSize = t * 2 * screenBlurSize;
            yield return null;
            t += Time.deltaTime;
        }
        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;

        lvlupTxt.text = playerController.player.xp.ToString();
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(1.35f);
        Time.timeScale = 1f;
        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;
        blur.blurSize = screenBlurSize;
        t = 0;
        while (t < 0.5f)
        {
            blur.blurSize = screenBlurSize - (t * 2 * screenBlurSize);
            yield return null;
            t += Time.deltaTime;
        }
        blur.enabled = false;
    }

    /// <summary>
    /// Looks up an active object named GMHZ_Show and sends it the ShowNow message; when no such
    /// object is found, it returns without doing anything.
    /// </summary>
    public static void ShowAD()
    {
        GameObject helper = GameObject.Find("GMHZ_Show");
        if (helper == null)
        {
            return;
        }
        helper.SendMessage("ShowNow");
    }




    /// <summary>
    /// Activates every descendant of parent, depth first, and logs each parent and child name along
    /// the way.
    /// </summary>
    private void OnShowChild(Transform parent)
    {
        //获得transform组件的子物体的数量
        for (int i = 0; i < parent.childCount; i++)
        {
            //根据索引获取子对象
            parent.GetChild(i).gameObject.SetActive(true);

            Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);

            //递归
            OnShowChild(parent.GetChild(i));
        }
    }

    /// <summary>
    /// 显示文字
    /// </summary>
    /// <param name="parent"></param>
    private void OnShowText(Transform parent)
    {
        // Logs the parent name, object name and text of each Text found under parent;
        // GetComponentsInChildren with no arguments skips inactive objects.
        Text[] text = parent.transform.GetComponentsInChildren<Text>();

        for (int i = 0; i < text.Length; i++)
        {
            Debug.Log("字体父对象的名字是：" + text[i].transform.parent.name +
                "字体的名字是：" + text[i].transform.name + "字体是" + text[i].text);
        }
    }

    /// <summary>
    /// Walks from child up to the scene root, logging each ancestor and noting those that carry a
    /// CanvasScaler; it changes nothing.
    /// </summary>
    void OnFindParent(Transform child)
    {
        if (child.transform.parent != null)
        {
            if (child.transform.parent.GetComponent<CanvasScaler>())
            {
                Debug.Log("Canvas对象的名字是：" + child.transform.parent.name);
            }
            Debug.Log("find父对象是：" + child.transform.parent.name);

            OnFindParent(child.transform.parent);
        }
    }

    /// <summary>
    /// Writes fixed strings into the tutorial texts and the pause, death, level-up and progress
    /// labels. Some tutorial entries hold their Text on a named child found with transform.Find. A
    /// path that doesn't resolve gives null, and the GetComponent call after it throws.
    /// </summary>
    void OnChinesization()
    {
        tutorTxt[0].transform.Find("_text_00").GetComponent<Text>().text = "你好幸存者!\n让我们学习如何在孤岛上生存。";
        tutorTxt[1].GetComponent<Text>().text = "你可以用操纵杆快速移动你的角色。";
        tutorTxt[2].GetComponent<Text>().text = "轻按按钮跳跃。";
        tutorTxt[3].GetComponent<Text>().text = "这是一个速度按钮。点击加速你的角色。";
        tutorTxt[4].GetComponent<Text>().text = "轻击按钮，用拳头或武器打击敌人。";
        tutorTxt[5].GetComponent<Text>().text = "当马桶按钮突出显示时，点击它。这意味着你的角色需要便便。";
        tutorTxt[6].GetComponent<Text>().text = "注意血量，能量和饥饿吧!它是至关重要的。";
        tutorTxt[7].GetComponent<Text>().text = "没有血量你就会死。";
        tutorTxt[8].GetComponent<Text>().text = "你把能量花在移动和进攻上。没有能量你将变慢。休息来恢复体力。";
        tutorTxt[9].GetComponent<Text>().text = "这是你的饥饿程度。如果你极度饥饿，你就会失去血量。所以,要经常吃。";
        tutorTxt[10].GetComponent<Text>().text = "点击你的头像打开主菜单。";
        tutorTxt[11].transform.Find("_text_11").GetComponent<Text>().text = "在这里你可以看到你的游戏的主要统计数据。";
        tutorTxt[12].transform.Find("_text_12").GetComponent<Text>().text = "它是一个目录。这里有你拿的所有东西。如果没有足够的插槽-删除一些。";
        tutorTxt[13].transform.Find("_text_13").GetComponent<Text>().text = "有一些特殊的槽，你的角色可以穿着。比如武器，帽子，靴子和手套。它们能提高你的生存能力。";
        tutorTxt[14].transform.Find("_text_14").GetComponent<Text>().text = "点击一次就可以使用，点击并按住这个工具来阅读关于这个东西的有用信息。";
        tutorTxt[15].GetComponent<Text>().text = "现在我们打开工艺菜单。";
        tutorTxt[16].transform.Find("_text_18").GetComponent<Text>().text = "在这里，你可以从库存物品中创造新的东西。所有的工具都被分成组。";
        tutorTxt[17].transform.Find("_text_19").GetComponent<Text>().text = "如果插槽突出显示，那么您就有足够的资源来制作。点击插槽以获取更多信息。";
        tutorTxt[18].transform.Find("_text_20").GetComponent<Text>().text = "以下是关于所需资源的简要信息。如果你准备好了，点击工艺按钮。";
        tutorTxt[19].GetComponent<Text>().text = "如果你想暂停游戏，请点击这里。";
        tutorTxt[20].GetComponent<Text>().text = "这是一个非常重要的按钮。点击这里保存您的进度。";
        tutorTxt[21].GetComponent<Text>().text = "捕杀动物来获取食物。有了武器，你会成为一个更好的猎人。";
        tutorTxt[22].GetComponent<Text>().text = "此外，你可以种植种子，得到小麦和蔬菜。";
        tutorTxt[23].GetComponent<Text>().text = "砍树取柴。你可以用手或斧头来做。";
        tutorTxt[24].GetComponent<Text>().text = "如果你有特殊的工具，你可以开采石头、煤和燧石。";
        tutorTxt[25].GetComponent<Text>().text = "现在，享受你被困的生活吧。\n祝你好运";
        canvasPause.transform.Find("PanelPause/saved_back/lbl_saved").GetComponent<Text>().text = "保存!";
        // Scaling to zero hides the button while leaving it active.
        canvasPause.transform.Find("PanelPause/btnReplay").transform.localScale = Vector3.zero;
        canvasDie.transform.Find("PanelPause/btnMenu/lbl_ToMenu").GetComponent<Text>().text = "重新开始";
        canvasDie.transform.Find("PanelPause/Text").GetComponent<Text>().text = "你死了!";
        canvasDie.transform.Find("PanelPause/Loading").GetComponent<Text>().text = "加载中...";
        canvasDie.transform.Find("PanelPause/btn_Load").transform.localScale = Vector3.zero;
        canvasLvlUp.transform.Find("PanelLvlUp/Text").GetComponent<Text>().text = "升级!";
        panelProgress.transform.Find("Text").GetComponent<Text>().text = "制作中";
        OnChinesizationPanelCraft();
        OnChinesizationStatistics();
        OnChinesizationPanelInventoryItem();
    }
    /// <summary>
    /// Labels are looked up by their object names directly under panelStatistics, so these names
    /// must match the hierarchy.
    /// </summary>
    void OnChinesizationStatistics()
    {
        panelStatistics.transform.Find("Text").GetComponent<Text>().text = "血量";
        panelStatistics.transform.Find("Text (1)").GetComponent<Text>().text = "能量";
        panelStatistics.transform.Find("Text (2)").GetComponent<Text>().text = "食物";
        panelStatistics.transform.Find("Text (3)").GetComponent<Text>().text = "等级";
        panelStatistics.transform.Find("Text (5)").GetComponent<Text>().text = "幸存:";
        panelStatistics.transform.Find("Text (6)").GetComponent<Text>().text = "动物死亡:";
        panelStatistics.transform.Find("Text (7)").GetComponent<Text>().text = "工艺工具:";
        panelStatistics.transform.Find("Text (8)").GetComponent<Text>().text = "走路:";
        panelStatistics.transform.Find("Text (9)").GetComponent<Text>().text = "砍树:";
        panelStatistics.transform.Find("Text (10)").GetComponent<Text>().text = "矿山:";
    }
    void OnChinesizationPanelCraft()
    {
        panelCraft.transform.Find("toolsBtn/Text").GetComponent<Text>().text = "工具";
        panelCraft.transform.Find("weaponsBtn/Text").GetComponent<Text>().text = "兵器";
        panelCraft.transform.Find("potionsBtn/Text").GetComponent<Text>().text = "药水";
        panelCraft.transform.Find("houseBtn/Text").GetComponent<Text>().text = "房子";
        panelCraft.transform.Find("PanelRecipe2/btnCraftCancel/Text").GetComponent<Text>().text = "取消";
        panelCraft.transform.Find("PanelRecipe3/btnCraftCancel/Text").GetComponent<Text>().text = "取消";
    }
    void OnChinesizationPanelInfo()
    {
        panelPlayerInfo.transform.Find("statisticBtn/Text").GetComponent<Text>().text = "统计";
        panelPlayerInfo.transform.Find("inventoryBtn/Text").GetComponent<Text>().text = "背包";
        panelPlayerInfo.transform.Find("mapBtn/Text").GetComponent<Text>().text = "地图";
    }
    void OnChinesizationPanelInventoryItem()
    {
        panelInventoryItemInfo.transform.Find("btn_Use/lbl_Name").GetComponent<Text>().text = "使用";
        panelInventoryItemInfo.transform.Find("btn_Cancel/Text").GetComponent<Text>().text = "取消";
        panelInventoryItemInfo.transform.Find("btn_Drope/lbl_Name (1)").GetComponent<Text>().text = "拿下";
    }

    /// <summary>
    /// Sets the CanvasScaler on each of the five listed canvases to match height only (1 is height,
    /// 0 is width), so their UI scales with screen height whatever the aspect ratio.
    /// </summary>
    void OnMatchCanvas()
    {
        canvasGame.transform.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        canvasControllers.transform.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        canvasPause.transform.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        canvasDie.transform.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        canvasLvlUp.transform.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
    }

}
