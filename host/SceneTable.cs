// The scene table Unity's build settings would hold: each scene the game loads, with the root scripts the code looks for in it.
using System;
using System.Collections.Generic;

public static class SceneTable
{
    public const string first = "start";

    public static Dictionary<string, object[]> Build()
    {
        Dictionary<string, object[]> scenes = new Dictionary<string, object[]>();
        scenes[first] = new object[] { typeof(StartLoad) };
        scenes["login"] = new object[] { };
        return scenes;
    }
}
