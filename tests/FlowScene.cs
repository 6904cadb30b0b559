using System;
using UnityEngine;

/// <summary>An object that a checkpoint resets (stands for a trap or a rescue); counts its resets.</summary>
public class FlowResetProbe : MonoBehaviour, IObjectLoadPointSave
{
    public int resets;
    public void ResetObject() => resets++;
}

/// <summary>What the Flow tests add to the example's scenes, wired as the editor would.</summary>
public static class FlowScene
{
    /// <summary>"Level 2" in the build (index 2), laid out like Level 1, and in the level list.</summary>
    public static void AddLevel2()
    {
        Host.RegisterScene("Level 2", 2, Scenes.BuildLevel1);
        GameManager.instance.AddLevelPropertyAtStartGame(2, new LevelProperty("Level 2", "", null));
    }

    /// <summary>Level 1 with more Save checkpoints out of order (one left of Start) and probes.</summary>
    public static void Level1WithCheckPoints()
    {
        GameTest.Level1With(() =>
        {
            Transform level = GameObject.FindObjectsOfType<GameLevelManager>()[0].transform;
            foreach (float x in new[] { 20f, 8f, -3f })
            {
                GameObject point = Scenes.Make("Save " + x, level, x, 1);
                Scenes.Box(point, 1, 4, true);
                Scenes.Add<CheckPointSaveLoadData>(point).attributeChecPoint = CheckPointSaveLoadData.AttributeChecPoint.Save;
            }
            foreach (float x in new[] { -5f, 9f, 14f })
            {
                Scenes.Add<FlowResetProbe>(Scenes.Make("Probe " + x, null, x, 3));
            }
        });
    }

    public static float Alpha(string name) => GameTest.Find(name).GetComponent<CanvasGroup>().alpha;

    public static bool NextShown(string panel)
    {
        foreach (Transform child in GameTest.Find(panel).transform)
            if (child.name == "ButtonNext") return child.gameObject.activeSelf;
        return false;
    }

    /// <summary>Holds and drags (dx) until the hero passes x.</summary>
    public static bool WalkTo(float x)
    {
        ControlPlayer control = DisplayGameLevelManager.instance.controlPlayer;
        float dx = x > PlayerManager.instance.tfPlayer.position.x ? 500 : -500;
        control.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = Vector2.zero });
        control.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(dx, 0) });
        bool reached = Host.RunUntil(() => (PlayerManager.instance.tfPlayer.position.x - x) * Math.Sign(dx) > 0 || GameManager.gameStatus != GameManager.GameStatus.Playing, 2000);
        control.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(dx, 0) });
        Host.Frames(3);
        return reached;
    }
}
