using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Steps the example's scenes the way the host does.</summary>
static class Scene
{
    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--) Engine.Step();
    }

    public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();
}
