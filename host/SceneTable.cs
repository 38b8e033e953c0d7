// The scene table Unity's build settings would hold: each scene the game loads, with the root scripts the code looks for in it.
using System;
using System.Collections.Generic;

public static class SceneTable
{
    public const string first = "start";

    public static Dictionary<string, Type[]> Build()
    {
        Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        scenes[first] = new Type[] { typeof(StartLoad) };
        scenes["login"] = new Type[] { };
        return scenes;
    }
}
