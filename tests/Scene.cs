using System.Linq;
using System.Reflection;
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

    /// <summary>A private field a scene sets, such as a material that no component shows.</summary>
    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    public static float DistanceToNearestPart(Vector3 point) => Engine.objects
        .Where(go => go.layer == GameHost.ShipPartsLayer).Min(go => Vector2.Distance(go.transform.position, point));

    public static bool Grounded() => Physics2D.OverlapCircle(Find("GroundCheck").transform.position, 0.1f, 1 << GameHost.ShipPartsLayer);
}
