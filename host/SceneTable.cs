// The scene table Unity's build settings would hold: each scene the game loads, with the root scripts the code looks for in it.
using System;
using System.Collections.Generic;

public static class SceneTable
{
    public const string first = "start";
    // the prefab every scene places: it keeps the global objects (GameManager, WWWNetwork, the new-game archive...) across loads
    private const string global = "Global/GlobalGameObjManager";

    public static Dictionary<string, object[]> Build()
    {
        Dictionary<string, object[]> scenes = new Dictionary<string, object[]>();
        scenes[first] = new object[] { typeof(StartLoad), global };
        scenes["login"] = new object[] { global, "UI/SceneCurtain", "Scenes/login" };
        scenes["mScene"] = new object[] { global };
        scenes["battleIntro"] = new object[] { global, "Scenes/battleIntro" };
        scenes["main"] = new object[] { global, "Scenes/main", "Scenes/mainmap" };
        scenes["level1"] = new object[] { global, "Scenes/MapBattle", "Scenes/level1" };
        scenes["level2"] = new object[] { global, "Scenes/MapBattle", "Scenes/level2" };
        scenes["fb1"] = new object[] { global, "Scenes/MapBattle", "Scenes/fb1" };
        scenes["endless1"] = new object[] { global, "Scenes/MapBattle", "Scenes/endless1" };
        scenes["pvp1"] = new object[] { global, "Scenes/pvp1" };
        return scenes;
    }
}
