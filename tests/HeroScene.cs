using System;
using System.Linq;
using UnityEngine;

/// <summary>Objects the hero tests add to a loaded Level 1, wired as the editor would.</summary>
public static class HeroScene
{
    public static PlayerProperty Property => PlayerManager.instance.playerProperty;
    public static PlayerManager.PlayerState State => PlayerManager.instance.playerState;
    public static SpiderSilk Silk => PlayerManager.instance.spiderSilk;

    /// <summary>Names of the sound effects played so far, newest last.</summary>
    public static string[] Sounds => SoundManager.instance.GetComponents<AudioSource>()[1].played.Select(c => c.name).ToArray();

    public static T Build<T>(Func<T> build)
    {
        T made = default;
        Host.Build(() => made = build());
        return made;
    }

    public static GameObject Block(float x, float y, float w, float h, int layer = Scenes.Floor, bool trigger = false)
        => Build(() =>
        {
            GameObject go = Scenes.Make("Block", null, x, y, layer);
            Scenes.Box(go, w, h, trigger);
            return go;
        });

    /// <summary>A pickup: a small trigger on the Items layer with the given script.</summary>
    public static T Item<T>(float x, float y, params (string field, object value)[] fields) where T : Component
        => Build(() =>
        {
            GameObject go = Scenes.Make(typeof(T).Name, null, x, y, Scenes.Items);
            Scenes.Box(go, 0.5f, 0.5f, true);
            T item = Scenes.Add<T>(go);
            foreach (var (field, value) in fields) item.Set(field, value);
            return item;
        });

    public static EnemyMoveLandNoAttack Enemy(float x, float left, float right)
        => Build(() => Scenes.BuildLandEnemy(null, x, left, right));
}
