using System;
using UnityEngine;

// The objects a test's scene holds, made as the scene file would nest them.
static class SceneObjects
{
    /// <summary>A new object under parent (a root object when parent is null) with the given components.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name);
        if (parent != null) child.transform.parent = parent.transform;
        foreach (Type t in components) child.AddComponent(t);
        return child;
    }
}
