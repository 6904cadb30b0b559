/*
 * A singleton that finds the level's UI parts among its children in Awake. It exposes each one as
 * a read-only property, reached through DisplayGameLevelManager.instance. A property stays null if
 * no matching child is found.
 */
using UnityEngine;

public class DisplayGameLevelManager : Singleton<DisplayGameLevelManager> {
    public ControlPlayer controlPlayer { get; private set; }
    public DisplayPropertyPlayer displayPropertyPlayer { get; private set; }
    public DisplayGameResult displayGameResult { get; private set; }
    public DisplayTutorialManager displayTutorialManager { get; private set; }
    public DisplayStorylineManager displayStorylineManager { get; private set; }
    public DisplayLoadGame displayLoadGame { get; private set; }
    public DisplayGamePause displayGamePause { get; private set; }
    public DisplayShop displayShop { get; private set; }

    /// <summary>
    /// Filled in Awake, so another script's Awake may run before these are set;
    /// GetComponentInChildren without includeInactive skips inactive children.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        displayPropertyPlayer = GetComponentInChildren<DisplayPropertyPlayer>();
        controlPlayer = GetComponentInChildren<ControlPlayer>();
        displayGameResult = GetComponentInChildren<DisplayGameResult>();
        displayTutorialManager = GetComponentInChildren<DisplayTutorialManager>();
        displayStorylineManager = GetComponentInChildren<DisplayStorylineManager>();
        displayLoadGame = GetComponentInChildren<DisplayLoadGame>();
        displayGamePause = GetComponentInChildren<DisplayGamePause>();
        displayShop = GetComponentInChildren<DisplayShop>();
    }

    protected override void Start() {
        base.Start();
    }
}
