/*
 * Parent layer for tutorial panels. ShowDisplayTutorial reveals the layer, shows a banner ad, sets
 * Tutorial status and opens the given panel. HideDisplayTutorial turns layer and banner off again
 * and sets Playing. Child panels call it when they close.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisplayTutorialManager : MonoBehaviourSample {
    private CanvasGroup canvasGroup;

    private List<DisplayTutorial> listTutorial = new List<DisplayTutorial>();

    protected override void Awake() {
        this.canvasGroup = this.GetComponent<CanvasGroup>();

        foreach(DisplayTutorial component in this.GetComponentsInChildren<DisplayTutorial>()) {
            this.listTutorial.Add(component);
        }

        this.canvasGroup.alpha = 0;
        // Raycasts are blocked only while a tutorial shows, so the hidden layer takes no clicks.
        this.canvasGroup.blocksRaycasts = false;
        this.canvasGroup.interactable = false;
    }

    /// <summary>
    /// Unlike the storyline layer, this one switches raycast blocking along with alpha.
    /// </summary>
    private void OnDisplayTutorialManager() {
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
        AdmobManager.instance.ShowBanner();
    }

    private void OffDisplayTutorialManager() {
        this.canvasGroup.alpha = 0;
        this.canvasGroup.blocksRaycasts = false;
        AdmobManager.instance.HideBanner();
    }

    public void ShowDisplayTutorial(DisplayTutorial tutorialShow) {
        OnDisplayTutorialManager();
        // Leaving Playing halts the Playing-gated enemy and bullet logic until
        // HideDisplayTutorial.
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Tutorial);

        tutorialShow.ShowDisplayTutorial();
    }

    public void HideDisplayTutorial() {
        OffDisplayTutorialManager();
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
    }
}
