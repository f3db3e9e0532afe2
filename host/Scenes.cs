// The scenes, as their scene files would hold them: each builder makes the objects and sets their
// serialized values. The first registered scene is loaded at start.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Loader", BuildLoader);
        SceneManager.Register("Menu", BuildMenu);
        SceneManager.Register("Game", BuildGame);
        SceneManager.Register("Loop", BuildLoop);
        SceneManager.Register("Events", BuildEvents);
        SceneManager.Register("SpeedHack", BuildSpeedHack);
        SceneManager.Register("TimeCheating", BuildTimeCheating);
        SceneManager.Register("WallHack", BuildWallHack);
        SceneManager.Register("PerformanceTests", BuildPerformanceTests);
        SceneManager.Register("Obscured", BuildObscured);
        SceneManager.Register("Shop", BuildShop);
        SceneManager.Register("ShopClosed", BuildShopClosed);
        SceneManager.Register("Equip", BuildEquip);
        SceneManager.Register("WebView", BuildWebView);
    }

    static void BuildMenu()
    {
        Place<MainMenu>("MainMenu", m => m.SceneName = "Game");
        Place<Counter>("Counter");
        Place<ExampleUnityUpdate>("ExampleUnityUpdate");
        var prefab = new GameObject("Coin");
        prefab.SetActive(false);
        Place<Cloner>("Cloner", c => { c.Prefab = prefab; c.SpawnThreshold = 1; c.CopiesPerSpawn = 2; });
    }

    /// <summary>An object as the scene file holds it: its serialized values are set before Awake runs.</summary>
    public static T Place<T>(string name, System.Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static void BuildGame()
    {
        new GameObject("GameRoot");
        BuildLoop();
        BuildEquip();
        BuildObscured();
    }
}
