/*
 * Base for one storyline panel, which starts hidden. Showing or hiding sets its CanvasGroup's
 * alpha, raycast blocking and interactability together.
 */
using UnityEngine;

public class DisplayStoryline : MonoBehaviourSample {
    protected CanvasGroup canvasGroup;

    /// <summary>
    /// Skips base.Awake; needs a CanvasGroup on the same object, read before the panel hides
    /// itself.
    /// </summary>
    protected override void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();

        OffDisplayStoryLine();
    }

    public virtual void ShowDisplayStoryline() {
        OnDisplayStoryLine();
    }

    /// <summary>
    /// Hiding a panel also makes the storyline manager hide its layer and set the game back to
    /// Playing.
    /// </summary>
    public virtual void HideDisplayStoryLine() {
        OffDisplayStoryLine();
        DisplayGameLevelManager.instance.displayStorylineManager.HideDisplayStoryline();
    }

    protected virtual void OnDisplayStoryLine() {
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
        this.canvasGroup.interactable = true;
    }

    protected virtual void OffDisplayStoryLine() {
        this.canvasGroup.alpha = 0;
        this.canvasGroup.blocksRaycasts = false;
        this.canvasGroup.interactable = false;
    }
}
