// The scenes' objects that the scripts look up, built as the engine would load them from the scene file.
using UnityEngine;

public static class StartScene
{
    public static void Build(string level)
    {
        if (level != "start") return;
        new GameObject("LPCoreServices").AddComponent<LPCoreServices>();
    }
}
