// The intro scene's builder: the objects and fields that IntroManger and IntroBoat use, and the
// skip button wired to SkipIntro.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;

public static class IntroScene
{
    public static void Build()
    {
        Camera camera = Make.MainCamera();
        // The camera starts 60 units behind the origin and 20 up.
        camera.transform.position = new Vector3(0, 20, -60);
        // AutoMoveAndRotate moves the camera 1 unit a second along z.
        camera.gameObject.AddComponent<AutoMoveAndRotate>().moveUnitsPerSecond = new Vector3(0, 0, 1);

        IntroManger intro = Make.Add<IntroManger>("IntroManager", null);
        intro.island = Make.Prefab("Island");
        intro.ambColor = new Color(0.1f, 0.1f, 0.25f);
        intro.sun = Make.Add<Light>("Sun", null);
        intro.water = Make.Add<Water>("Water", null);
        // pos1 is placed and tilted, while pos2 and boatPos are given only a position.
        intro.pos1 = Make.Obj("pos1", null).transform;
        intro.pos1.position = new Vector3(-30, 5, -40);
        intro.pos1.rotation = Quaternion.Euler(10, 45, 0);
        intro.pos2 = Make.Obj("pos2", null).transform;
        intro.pos2.position = new Vector3(-10, 5, -20);
        intro.boatPos = Make.Obj("boatPos", null).transform;
        intro.boatPos.position = new Vector3(-20, 0, -30);
        // The intro boat starts at (0, 0, -40) with its turn flag set.
        intro.boat = Make.Add<IntroBoat>("Boat", null);
        intro.boat.transform.position = new Vector3(0, 0, -40);
        intro.boat.turn = true;

        Transform canvas = Make.Canvas("Canvas").transform;
        intro.blackScreen = Make.Picture("BlackScreen", canvas);
        // The black screen is fully black, and the three labels after it start inactive.
        intro.blackScreen.color = Color.black;
        intro.label1 = Make.Label("label1", canvas).gameObject;
        intro.label2 = Make.Label("label2", canvas).gameObject;
        intro.label3 = Make.Label("label3", canvas).gameObject;
        intro.label1.SetActive(false);
        intro.label2.SetActive(false);
        intro.label3.SetActive(false);
        // Skip is the only button in the intro, and it calls SkipIntro.
        Make.Button("btnSkip", canvas, intro.SkipIntro);
    }
}
