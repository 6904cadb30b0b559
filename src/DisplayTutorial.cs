/*
 * Base for one tutorial panel, which starts hidden. Showing or hiding sets its CanvasGroup's
 * alpha, raycast blocking and interactability together.
 */
using UnityEngine;

public class DisplayTutorial : MonoBehaviourSample {
    protected CanvasGroup canvasGroup;

    /// <summary>
    /// Skips base.Awake; needs a CanvasGroup on the same object, read before the panel hides
    /// itself.
    /// </summary>
    protected override void Awake() {
        this.canvasGroup = this.GetComponent<CanvasGroup>();

        OffDisplayTutorial();
    }

    public virtual void ShowDisplayTutorial() {
        OnDisplayTutorial();
    }

    /// <summary>
    /// Hiding a panel also makes the tutorial manager hide its layer and set the game back to
    /// Playing.
    /// </summary>
    public virtual void HideDisplayTutorial() {
        OffDisplayTutorial();
        DisplayGameLevelManager.instance.displayTutorialManager.HideDisplayTutorial();
    }

    protected virtual void OnDisplayTutorial() {
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
        this.canvasGroup.interactable = true;
    }

    protected virtual void OffDisplayTutorial() {
        this.canvasGroup.alpha = 0;
        this.canvasGroup.blocksRaycasts = false;
        this.canvasGroup.interactable = false;
    }
}
