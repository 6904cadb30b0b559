/*
 * A tutorial panel that closes on any click on it, which also returns the game to Playing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DisplayTutorialMapBoss : DisplayTutorial, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        HideDisplayTutorial();
    }
}
