using System.Linq;
using UnityEngine;

/// <summary>
/// Traps placed in Level 1 as the editor places them: built with the scene, so GameLevelManager's
/// Awake hands each one to the checkpoint on its left.
/// </summary>
public static class TrapsScene
{
    /// <summary>An object with a box collider, an animator, a sprite and the script T.</summary>
    public static T Trap<T>(float x, float y, float w = 1, float h = 1, bool trigger = true,
        int layer = Scenes.Trap, Transform parent = null) where T : Component
    {
        GameObject go = Scenes.Make(typeof(T).Name, parent, x, y, layer);
        Scenes.Box(go, w, h, trigger);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        return go.AddComponent<T>();
    }

    public static Transform Point(float x, float y) => Scenes.Make("Point", null, x, y).transform;

    /// <summary>A mover's two limits: each field set to a point at the given place.</summary>
    public static T Limits<T>(this T trap, string firstField, Vector2 first, string secondField, Vector2 second) where T : Component
        => trap.Set(firstField, Point(first.x, first.y)).Set(secondField, Point(second.x, second.y));

    /// <summary>An activator checkpoint at x that wakes the given traps.</summary>
    public static CheckPointObjectActivitedTrap Activator(float x, params Component[] traps)
    {
        GameObject go = Scenes.Make("ActivatorTrap", null, x, 1);
        Scenes.Box(go, 1, 4, true);
        return go.AddComponent<CheckPointObjectActivitedTrap>()
            .Set("listObjectActivited", traps.Select(t => t.gameObject).ToList());
    }

    /// <summary>Three steps at x 4..6 that fall 0.5 s apart once the hero crosses x = 2.</summary>
    public static (Rigidbody2D[] steps, BoxCollider2D trigger) Stairs()
    {
        GameObject check = Scenes.Make("CheckPointStairsFall", null, 2, 1);
        BoxCollider2D trigger = Scenes.Box(check, 1, 4, true);
        TrapStairsFall stairs = Scenes.Make("TrapStairsFall", null, 5, 3).AddComponent<TrapStairsFall>();
        stairs.Set("timeStairFall", 0.5f).Set("boxPointtCheck", trigger);
        check.AddComponent<CheckPointStairsFall>().Set("trapStairsFall", stairs);
        var steps = new Rigidbody2D[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject step = Scenes.Make("Step", stairs.transform, 4 + i, 3, Scenes.Floor);
            Scenes.Box(step, 0.9f, 0.3f);
            steps[i] = Scenes.Body(step, RigidbodyType2D.Kinematic);
        }
        return (steps, trigger);
    }
}
