using System;
using System.Collections.Generic;
using UnityEngine;
using State = BossManager.BossState;

/// <summary>
/// Builds a boss, its checkpoint and its projectiles inside the loaded Level 1, wired as the editor
/// would, and plays their clips' animation events (the stand-in has no clips).
/// </summary>
public static class BossesScene
{
    /// <summary>A child point of the object being built, at this offset from it.</summary>
    public struct Offset { public float x, y; public Offset(float x, float y) { this.x = x; this.y = y; } }

    /// <summary>A clip: while the object is in `state` (any state if null) and its Animator's
    /// `param` equals `value`, its events are sent one a frame, and again if it still holds (a loop): a name, a name and its argument,
    /// or an action standing for a curve the clip animates.</summary>
    public sealed class Clip
    {
        public State? state; public string param; public float value; public object[] events;
        public Clip(State? state, string param, float value, params object[] events)
        { this.state = state; this.param = param; this.value = value; this.events = events; }
    }

    static readonly Dictionary<string, Clip[]> clipSets = new Dictionary<string, Clip[]>();

    /// <summary>Boss then its checkpoint, woken together as a scene's objects are.</summary>
    public static T Place<T, C>(float x, float y, object[] bossFields, float gateX, string bossField, params object[] gateFields)
        where T : BossManager where C : Component
    {
        T boss = null;
        Host.Build(() =>
        {
            GameObject go = Scenes.Make(typeof(T).Name, null, x, y, Scenes.Enemy);
            Scenes.Add<Animator>(go);
            Scenes.Body(go, RigidbodyType2D.Kinematic);
            if (typeof(T) == typeof(BossGreenGoblin)) Scenes.Add<CircleCollider2D>(go).radius = 0.8f;
            else Scenes.Add<CapsuleCollider2D>(go).size = new Vector2(1.4f, 2);
            boss = Wire(Scenes.Add<T>(go), bossFields);
            GameObject gate = Scenes.Make("CheckPoint" + typeof(T).Name, null, gateX, 1);
            Scenes.Box(gate, 1, 4, true);
            Wire(Scenes.Add<C>(gate), gateFields).Set(bossField, boss);
        });
        return boss;
    }

    /// <summary>Sets field/value pairs; an Offset becomes a child point, a Vector3 a point in the world.</summary>
    public static T Wire<T>(T target, object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            object value = fields[i + 1];
            if (value is Offset o) value = Scenes.Make((string)fields[i], target.transform, o.x + target.transform.position.x, o.y + target.transform.position.y).transform;
            if (value is Vector3 p) value = Scenes.Make((string)fields[i], null, p.x, p.y).transform;
            target.Set((string)fields[i], value);
        }
        return target;
    }

    /// <summary>A template under Level 1's prefab holder: a body, a collider and the script T.</summary>
    public static GameObject Prefab<T>(int layer, bool trigger, RigidbodyType2D type = RigidbodyType2D.Kinematic, params object[] fields) where T : Component
    {
        GameObject go = null;
        Host.Build(() =>
        {
            go = Scenes.Make(typeof(T).Name, Scenes.Prefabs(), 0, 0, layer);
            Scenes.Add<Animator>(go);
            Scenes.Body(go, type);
            Scenes.Box(go, 0.5f, 0.5f, trigger);
            Wire(Scenes.Add<T>(go), fields);
        });
        return go;
    }

    /// <summary>Plays these clips on the object (and on its copies, for a template).</summary>
    public static GameObject Clips(GameObject go, params Clip[] clips)
    {
        string set = go.name + clipSets.Count;
        clipSets[set] = clips;
        go.AddComponent<ClipPlayer>().set = set;
        return go;
    }

    public class ClipPlayer : MonoBehaviour
    {
        public string set;
        readonly Dictionary<Clip, int> playing = new Dictionary<Clip, int>();

        void LateUpdate()
        {
            Animator animator = GetComponent<Animator>();
            BossManager boss = GetComponent<BossManager>();
            foreach (Clip clip in clipSets[set])
            {
                float value = clip.param.StartsWith("is") ? (animator.GetBool(clip.param) ? 1 : 0) : animator.GetFloat(clip.param);
                bool on = value == clip.value && (clip.state == null || boss.bossState == clip.state);
                if (!on) { playing.Remove(clip); continue; }
                playing.TryGetValue(clip, out int next);
                playing[clip] = Send(clip.events, next);
                if (playing[clip] >= clip.events.Length) playing.Remove(clip);
            }
        }

        int Send(object[] events, int i)
        {
            if (events[i] is Action<GameObject> curve) curve(gameObject);
            else if (i + 1 < events.Length && !(events[i + 1] is string) && !(events[i + 1] is Delegate))
            {
                gameObject.SendMessage((string)events[i], events[i + 1]);
                return i + 2;
            }
            else gameObject.SendMessage((string)events[i]);
            return i + 1;
        }
    }
}
