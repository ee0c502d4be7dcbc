// The menu scene's builder: the objects, child names and fields that ManuManager looks up, and
// the buttons wired as the scene wires them.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    public static void Build()
    {
        Make.MainCamera();
        ManuManager menu = Make.Add<ManuManager>("MenuManager", null);
        menu.island = Make.Prefab("Island");
        menu.feedbacklink = "https://example.com/feedback";

        Transform canvas = Make.Canvas("Canvas").transform;
        menu.loadingText = Make.Label("Loading", canvas).gameObject;
        menu.loadingText.SetActive(false);

        // Four panels share the canvas. The last lines deactivate three of them, so only PanelMain
        // starts shown.
        GameObject panelMain = Make.UI("PanelMain", canvas);
        GameObject panelSingle = Make.UI("PanelSingle", canvas);
        GameObject panelMode = Make.UI("PanelMode", canvas);
        GameObject panelLoadSave = Make.UI("PanelLOADSAVE", canvas);

        // Each forward button passes Make.Show the next panel and then the current one: Play leads
        // to PanelSingle, SINGLE to PanelMode and SURVIVAL to PanelLOADSAVE.
        Make.Button("btn Play", panelMain.transform, () => Make.Show(panelSingle, panelMain)).transform.localPosition = new Vector3(0, -100, 0);

        Make.Label("txt", panelSingle.transform);
        Make.Button("btnSINGLE", panelSingle.transform, () => Make.Show(panelMode, panelSingle)).transform.localPosition = new Vector3(-200, 0, 0);
        // MULTIPLAYER is created with no action.
        Make.Button("btnMULTIPLAYER", panelSingle.transform, null).transform.localPosition = new Vector3(200, 0, 0);

        Make.Label("txt", panelMode.transform);
        // SurvivalButton runs before the switch to the load and save panel.
        Make.Button("btnSURVIVAL", panelMode.transform, () => { menu.SurvivalButton(); Make.Show(panelLoadSave, panelMode); });

        Make.Label("txt (1)", panelLoadSave.transform, "Feedback");
        Make.Button("btnNEWGAME", panelLoadSave.transform, menu.NewGame).transform.localPosition = new Vector3(-200, -100, 0);
        Make.Button("btnFEEDBACK", panelLoadSave.transform, menu.FeedBack).transform.localPosition = new Vector3(200, -100, 0);
        // The load button's object is stored on the menu, so ManuManager can reach it directly.
        menu.loadButton = Make.Button("btnLOAD", panelLoadSave.transform, menu.LoadGame).gameObject;
        menu.loadButton.transform.localPosition = new Vector3(0, 100, 0);

        panelSingle.SetActive(false);
        panelMode.SetActive(false);
        panelLoadSave.SetActive(false);
    }
}
