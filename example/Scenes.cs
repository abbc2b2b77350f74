// The start's scenes (not game code): the objects, hierarchy and wiring that the game's scene files hold.
// Each builder makes its root inactive, adds the components (the engine fills their engine-typed fields with
// children named after the fields), nests and wires what the scene would, then activates the root.
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Home", BuildHome);
        EngineHost.RegisterScene("QuickMatch", BuildQuickMatch);
        EngineHost.RegisterScene("Concerts", BuildConcerts);
        EngineHost.RegisterScene("Game", BuildGame);
    }

    /// <summary>The first scene's objects kept across scene loads: DBFacade, ADMobFacade, GameManager and
    /// the HUD with its panels.</summary>
    public static void BuildPersistent(string serverUrl)
    {
        GameObject db = Root("DBFacade");
        db.AddComponent<DBFacade>().serverURL = serverUrl;
        Object.DontDestroyOnLoad(db);

        GameObject ads = Root("ADMobFacade");
        ads.AddComponent<ADMobFacade>();
        Object.DontDestroyOnLoad(ads);

        GameObject manager = Root("GameManager");
        manager.AddComponent<GameManager>();
        Object.DontDestroyOnLoad(manager);

        GameObject hud = BuildHUD();
        Object.DontDestroyOnLoad(hud);

        // The HUD's Awake reads the stored user, so the database comes first.
        db.SetActive(true);
        ads.SetActive(true);
        manager.SetActive(true);
        hud.SetActive(true);
    }
}
