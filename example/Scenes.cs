/*
 * The game's scenes as the host builds them: only the objects, names, components and inspector
 * values that the scripts look up, with the prototypes that scripts clone kept out of the scene.
 * The camera looks at the origin and sees world x and y from -5 to 5 on a 640 by 640 pixel screen;
 * clickable objects have a collider and don't overlap. Art is blank: every renderer starts white.
 */
using UnityEngine;

public static class Scenes {

    public static void Register() {
        Engine.Scenes["Splash"] = SplashScene;
        Engine.Scenes["Tutorial"] = TutorialScene;
        Engine.Scenes["Game"] = GameScene;
        Engine.Scenes["Settings"] = SettingsScene;
        Engine.Scenes["GameOver"] = () => { ResultScene<GameOver>(true); Quad("X", -3, 3.5f, 1, 1); };
        Engine.Scenes["Victory"] = () => ResultScene<Victory>(true).changeEvery = 0.5f;
        Engine.Scenes["Question"] = () => ResultScene<Question>(false);
        Engine.Scenes["AdMobInterstitial"] = () => new GameObject("AdMobInterstitial").AddComponent<AdMobInterstitial>();
        Engine.Scenes["Pause"] = PauseScene;
    }

    static void SplashScene() {
        GameObject splash = new GameObject("Splash");
        splash.AddComponent<Splash>().nextScene = "Tutorial";
        splash.AddComponent<QuitOnEscape>();
    }

    static void TutorialScene() {
        Camera();
        Notes();
        new GameObject("Tutorial").AddComponent<Tutorial>();
        Transform instructions = new GameObject("Instructions").transform;
        foreach (string panel in new[] { "All", "TurnsBlack", "Touch", "SqrChange", "Tutorial", "Settings", "Start",
                                         "BoardNumber", "NumberOfBoards", "YourScore", "Colors", "HarderColors", "Faster" }) {
            Quad(panel, 0, 1, 8, 5, false, instructions);
        }
        Quad("Gear", -2, -3.5f, 1.2f, 1.2f, true);
        Quad("Play", 0, -3.5f, 1.2f, 1.2f, true);
        Quad("Arrow", 2, -3.5f, 1.2f, 1.2f, true).AddComponent<Pulse>();
    }

    static void GameScene() {
        Camera();
        Notes();
        Songs songs = new GameObject("Songs").AddComponent<Songs>();
        songs.clips = Clips("song", 0, 27);
        songs.every = 3;

        Game game = new GameObject("Game").AddComponent<Game>();
        GameObject square = Quad("Square", 0, 0, 1, 1, true);
        square.tag = "Square";
        square.AddComponent<Square>();
        game.SquareProto = Engine.Prefab(square);
        GameObject bar = new GameObject("SquareProgressBar");
        bar.AddComponent<ProgressBar>().material = new Material();
        game.SquareProgressBarProto = Engine.Prefab(bar);
        game.StarProto = Engine.Prefab(Quad("Star", 0, 0, 1, 1));
        game.HeartProto = Engine.Prefab(Quad("Heart", 0, 0, 1, 1));

        GameObject colorChanges = new GameObject("ColorChanges");
        colorChanges.transform.parent = game.transform;
        colorChanges.AddComponent<ColorChanges>().material = new Material();
        GameObject timeLeft = new GameObject("TimeLeft");
        timeLeft.transform.parent = game.transform;
        timeLeft.AddComponent<ProgressBar>().material = new Material();

        Quad("Of30", 0, 4, 1, 1);
        Quad("Solid", 0, 0, 1, 1);
        Quad("Gear", 4, -4, 1, 1, true);
        Quad("FingerPrint", 0, 0, 1, 1);
    }

    static void SettingsScene() {
        Camera();
        Notes();
        new GameObject("Settings").AddComponent<Settings>();
        Quad("Mute", -1, 2, 1.2f, 1.2f, true);
        Quad("Speaker", 1, 2, 1.2f, 1.2f, true);
        Quad("LevelMarkerLow", -3, 0, 0.8f, 0.8f, true);
        Quad("LevelBackground", 0, 0, 4, 0.6f, true);
        Quad("Level", 0, 0, 4, 0.6f).transform.position = new Vector3(0, 0, -0.5f);
        Quad("LevelMarkerHigh", 3, 0, 0.8f, 0.8f, true);
        Quad("Back", 0, -3, 1.2f, 1.2f, true);
    }

    // GameOver, Victory and Question: the scores, the rows of badges and share buttons, and the
    // final buttons; Notes for the screens that play them.
    static T ResultScene<T>(bool notes) where T : Over {
        Camera();
        if (notes) {
            Notes();
        }
        T over = new GameObject("Result").AddComponent<T>();
        over.sendProto = Engine.Prefab(Quad("Send", 0, 0, 1, 1, true));
        over.checkProto = Engine.Prefab(Quad("Check", 0, 0, 1, 1));

        Transform scores = new GameObject("Scores").transform;
        Quad("Of253", 2, 3.5f, 2, 0.8f, false, scores);
        Quad("Of30", 2, 2.3f, 2, 0.6f, false, scores);
        Quad("Smile", -2, 1.3f, 0.6f, 0.6f, false, scores);
        Quad("PerfectOf100", 2, 1.3f, 2, 0.6f, false, scores);
        new GameObject("BadgeRow").transform.position = new Vector3(0, 0.2f);

        Transform share = new GameObject("ShareRow").transform;
        share.position = new Vector3(0, -1.6f);
        Quad("GooglePlay", -3, -1.6f, 1, 1, true, share);
        Quad("GameCenter", -1, -1.6f, 1, 1, true, share);
        Quad("Facebook", 1, -1.6f, 1, 1, true, share);
        Quad("Twitter", 3, -1.6f, 1, 1, true, share);

        Transform buttons = new GameObject("FinalButtons").transform;
        Quad("Again", -3, -3.8f, 1.2f, 1.2f, true, buttons);
        Quad("QMark", 0, -3.8f, 1.2f, 1.2f, true, buttons).AddComponent<GoToTutorial>();
        Quad("Quit", 3, -3.8f, 1.2f, 1.2f, true, buttons);
        return over;
    }

    static void PauseScene() {
        Camera();
        GameObject pause = new GameObject("Pause");
        Splash splash = pause.AddComponent<Splash>();
        splash.initialize = false;
        splash.nextScene = "Game";
        pause.AddComponent<PNGView>().PNG = new Material();
    }

    // The camera comes first in every scene that has one.
    static void Camera() {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    // Notes, made before the scripts that play them in their Start.
    static void Notes() {
        new GameObject("Notes").AddComponent<Notes>().notes = Clips("n", 61, 32);
    }

    static AudioClip[] Clips(string prefix, int first, int count) {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) {
            clips[i] = new AudioClip { name = prefix + (first + i) };
        }
        return clips;
    }

    static GameObject Quad(string name, float x, float y, float width, float height, bool clickable = false, Transform parent = null) {
        GameObject go = new GameObject(name);
        go.AddComponent<Renderer>();
        if (clickable) {
            go.AddComponent<BoxCollider2D>();
        }
        go.transform.position = new Vector3(x, y);
        go.transform.localScale = new Vector3(width, height);
        go.transform.parent = parent;
        return go;
    }
}
