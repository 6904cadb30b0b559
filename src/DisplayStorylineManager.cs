/*
 * Parent layer for storyline panels. ShowDisplayStoryline reveals the layer, shows a banner ad,
 * sets the game to Storyline status and opens the given panel. HideDisplayStoryline turns the
 * layer and banner off again and sets Playing. Child panels call it when they close.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisplayStorylineManager : MonoBehaviourSample {
    private CanvasGroup canvasGroup;

    private List<DisplayStoryline> listStoryline = new List<DisplayStoryline>();

    protected override void Awake() {
        this.canvasGroup = this.GetComponent<CanvasGroup>();

        foreach (DisplayStoryline component in this.GetComponentsInChildren<DisplayStoryline>()) {
            this.listStoryline.Add(component);
        }

        this.canvasGroup.alpha = 0;
        // blocksRaycasts stays true and neither show nor hide changes it; only alpha toggles.
        this.canvasGroup.blocksRaycasts = true;
        this.canvasGroup.interactable = false;
    }

    private void OnDisplayStorylineManager() {
        this.canvasGroup.alpha = 1;
        AdmobManager.instance.ShowBanner();
    }

    private void OffDisplayStorylineManager() {
        this.canvasGroup.alpha = 0;
        AdmobManager.instance.HideBanner();
    }

    public void ShowDisplayStoryline(DisplayStoryline storylineShow) {
        OnDisplayStorylineManager();
        // Leaving Playing halts the Playing-gated FixedUpdate logic of enemies and bullets while
        // the story is shown.
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Storyline);

        storylineShow.ShowDisplayStoryline();
    }

    public void HideDisplayStoryline() {
        OffDisplayStorylineManager();
        GameManager.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
    }
}
