/*
 * Runs the main menu scene. On Awake it spawns the island backdrop, applies the saved mute
 * setting, sets the menu labels and builds a sound toggle by cloning the play button. The load and
 * new-game actions write a newgame flag to PlayerPrefs before loading the game scene, which is how
 * the choice reaches that scene. Loading is only offered and allowed when haveSave equals 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ManuManager : MonoBehaviour {

	public GameObject island;
	public GameObject loadingText;
	public GameObject loadButton;
	public string feedbacklink;

    GameObject btnMusic;
    Text btnMusicText;

    GameObject btnPlay;

    bool ismute = false;

    void Awake()
    {
        Instantiate(island);
        OnChinesization();
    }


    void Start()
    {
		SetCameraLayerCullDistances ();
    }
	/// <summary>
	/// Does nothing unless haveSave is 1, so a missing key, which reads as 0, blocks loading.
	/// </summary>
	public void LoadGame()
	{
		if (PlayerPrefs.GetInt ("haveSave") == 1) {
			PlayerPrefs.SetInt("newgame",0);
			PlayerPrefs.Save();
			loadingText.SetActive(true);
			SceneManager.LoadScene("game");
			Debug.Log("Load");
		}

	}
	public void SurvivalButton()
	{
		if (PlayerPrefs.GetInt ("haveSave") == 1) {
			loadButton.SetActive(true);
		}
		else
		{
			loadButton.SetActive(false);
		}
	}
	public void NewGame()
	{
		PlayerPrefs.SetInt ("newgame",1);
		PlayerPrefs.Save ();
		loadingText.SetActive(true);
		SceneManager.LoadScene("game");
	}

	void ClearSaves()
	{
	}

	public void FeedBack()
	{
		Application.OpenURL (feedbacklink);
	}

	/// <summary>
	/// Entries left at 0 fall back to the camera's far clip plane, so only layers 8 and 9 are
	/// culled at a shorter distance.
	/// </summary>
	void SetCameraLayerCullDistances()
	{

		
		// 创建一个float数组，储存每一个layer上的裁剪距离
		float[] distances = new float[32];
		
		// 以下两个值根据需要可以自定义
		distances[8] = 150;  //沙滩layer
		distances[9] = 350; //水面layer
		
		// 关联到相机的分层裁剪距离
		Camera.main.layerCullDistances = distances;
	}

    void OnChinesization()
    {
        if (PlayerPrefs.HasKey("MyMusicSound"))
        {
            // A stored 0 means muted; with no stored key the menu starts unmuted.
            ismute = (PlayerPrefs.GetInt("MyMusicSound") == 0);
        }
        if (ismute)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
        btnPlay = loadingText.transform.parent.Find("PanelMain/btn Play").gameObject;
        loadingText.GetComponent<Text>().text = "加载中……";
        loadingText.transform.parent.Find("PanelMain/btn Play/Text").GetComponent<Text>().text = "开始";

        // The toggle is a copy of the play button so it looks the same. Its Button is destroyed at
        // once and replaced, so the click handlers copied from the play button are dropped before
        // the sound handler is added.
        btnMusic = Instantiate(btnPlay);
        btnMusicText = btnMusic.transform.Find("Text").GetComponent<Text>();
        btnMusicText.resizeTextForBestFit = true;

        DestroyImmediate(btnMusic.GetComponent<Button>());
        btnMusic.AddComponent<Button>().onClick.AddListener(()=> {
            OnSwitchMusic();
        });
        btnMusicText.text = ismute ? "声音:关" : "声音:开";
        // The toggle is moved under the play button's parent, then given the play button's scale,
        // no rotation, and a position 200 units above it.
        btnMusic.transform.parent = btnPlay.transform.parent;
        btnMusic.transform.localScale = btnPlay.transform.localScale;
        btnMusic.SetActive(true);

        btnMusic.transform.localRotation = Quaternion.identity;
        btnMusic.transform.localPosition = btnPlay.transform.localPosition + new Vector3(0,200,0);

        loadingText.transform.parent.Find("PanelSingle/txt").GetComponent<Text>().text = "暂时不可使用";
        loadingText.transform.parent.Find("PanelMode/txt").GetComponent<Text>().text = "敬请期待";
        loadingText.transform.parent.Find("PanelLOADSAVE/txt (1)").GetComponent<Text>().text = "";
        // Zero scale hides a button but keeps it in the hierarchy, so its localPosition can still
        // be read below to put the remaining button halfway between the two original spots.
        loadingText.transform.parent.Find("PanelLOADSAVE/btnFEEDBACK").localScale = Vector3.zero;
        loadingText.transform.parent.Find("PanelLOADSAVE/btnFEEDBACK").localScale = Vector3.zero;
        loadingText.transform.parent.Find("PanelSingle/btnMULTIPLAYER").localScale = Vector3.zero;
        loadingText.transform.parent.Find("PanelSingle/btnSINGLE").localPosition =  (loadingText.transform.parent.Find("PanelSingle/btnMULTIPLAYER").localPosition + loadingText.transform.parent.Find("PanelSingle/btnSINGLE").localPosition) * 0.5f;
        loadingText.transform.parent.Find("PanelLOADSAVE/btnNEWGAME").localPosition =  (loadingText.transform.parent.Find("PanelLOADSAVE/btnFEEDBACK").localPosition + loadingText.transform.parent.Find("PanelLOADSAVE/btnNEWGAME").localPosition) * 0.5f;


    }

    void OnSwitchMusic()
    {
        // Flips the flag, sets the global listener volume and writes 0 or 1 under the same key
        // that is read at startup.
        ismute = !ismute;
        Debug.Log("sasa--是否静音："+ ismute);
        if (ismute)
        {
            PlayerPrefs.SetInt("MyMusicSound",0);
            AudioListener.volume = 0f;
            btnMusicText.text = "声音:关";
        }
        else
        {
            PlayerPrefs.SetInt("MyMusicSound", 1);
            AudioListener.volume = 1f;

            btnMusicText.text = "声音:开";
        }
    }


	void Update()
	{
		// On Escape, calls a static exit method on a Java bridge class and passes it the current
		// Android activity.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			AndroidJavaClass androidHelper = new AndroidJavaClass("org.roid.sharp.ILBridge");
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			androidHelper.CallStatic("exit",jo);
		}

	}
}
