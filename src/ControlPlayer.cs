/*
 * Turns pointer input on a UI panel into three static events: tap, move and spider-silk launch.
 * One pointer is tracked from press to release, and only presses made while playing start
 * tracking. A press released within 0.2 s is a tap if it moved under 5 pixels, else a launch
 * carrying the drag vector; a press held longer fires move every frame from Update with the
 * current drag, then a zero vector on release. The panel starts hidden, and ResetControl removes
 * all subscribers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlPlayer : MonoBehaviourSample, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Id of the tracked pointer; other pointers are ignored until it is released.
    /// </summary>
    private int pointerID;
    private bool isOnPointer;
    private float timePointerDown;
    private float deltaTimePointer;
    private Vector2 localPointerDown;
    private Vector2 deltaPointerMove;
    private CanvasGroup canvasGroup;
    public delegate void ButtonEventTap();
    public delegate void ButtonEventMove(Vector2 direction);
    public delegate void ButtonEventLaunchSpiderSilk(Vector2 direction);
    public static event ButtonEventTap eventButonEventTap;
    public static event ButtonEventMove eventButtonEventMove;
    public static event ButtonEventLaunchSpiderSilk eventButtonEventLaunchSpiderSilk;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        // Hidden at start, so input is blocked until OnDisplayControlPlayer is called.
        OffDisplayControlPlayer();
    }
    public void OnDisplayControlPlayer()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    public void OffDisplayControlPlayer()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        isOnPointer = false;
        deltaPointerMove = Vector2.zero;
    }
    public void ResetControl()
    {
        isOnPointer = false;
        // The events are static and outlive any one instance; clearing them drops every
        // subscriber.
        eventButonEventTap = null;
        eventButtonEventLaunchSpiderSilk = null;
        eventButtonEventMove = null;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (!isOnPointer)
            {
                isOnPointer = true;
                // A second finger pressed while the first is held is ignored, since isOnPointer is
                // already true.
                pointerID = eventData.pointerId;
                timePointerDown = Time.time;
                localPointerDown = eventData.position;
                deltaPointerMove = Vector2.zero;
            }
        }
        else
        {
            // A press outside Playing cancels any tracked press, so its release fires nothing.
            isOnPointer = false;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (isOnPointer)
        {
            if (eventData.pointerId == pointerID)
            {
                // Offset from the press point in screen pixels, read by Update each frame.
                deltaPointerMove = eventData.position - localPointerDown;
            }
        }
        else
        {

        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isOnPointer)
        {

            if (eventData.pointerId == pointerID)
            {
                deltaTimePointer = Time.time - timePointerDown;
                deltaPointerMove = eventData.position - localPointerDown;
                isOnPointer = false;
                // Example: released after 0.1 s with a 3-pixel offset fires a tap; with an offset
                // of (40, 20) it launches with (40, 20). After 0.2 s neither fires.
                if (deltaTimePointer <= 0.2f)
                {
                    if (deltaPointerMove.magnitude < 5)
                    {
                        if (eventButonEventTap != null)
                        {
                            eventButonEventTap();
                        }
                    }
                    else
                    {
                        if (eventButtonEventLaunchSpiderSilk != null)
                        {
                            eventButtonEventLaunchSpiderSilk(deltaPointerMove);
                        }
                    }
                }
                else
                {
                    // A long press ends with a zero vector, so move listeners receive a stop.
                    deltaPointerMove = Vector2.zero;
                    if (eventButtonEventMove != null)
                    {
                        eventButtonEventMove(deltaPointerMove);
                    }
                }
            }
        }
        else
        {
            // Release of an untracked pointer only clears the values.
            deltaTimePointer = 0;
            deltaPointerMove = Vector2.zero;
        }
    }
    protected override void Update()
    {
        if (isOnPointer)
        {
            deltaTimePointer = Time.time - timePointerDown;
            // Past 0.2 s the hold counts as a move and fires every frame, even while the drag is
            // zero.
            if (deltaTimePointer > 0.2f)
            {
                if (eventButtonEventMove != null)
                {
                    eventButtonEventMove(deltaPointerMove);
                }
            }
        }
    }
}
