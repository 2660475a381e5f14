/*
 * Horizontal carousel that snaps to the item whose world x is closest to zero. Create builds the
 * hierarchy at runtime: a masked ScrollRect holder, a centered content panel and copies of the
 * items, with this component attached. Start spaces the items by padding and measures the step
 * between them. Each Update scales the nearest item up and raises OnSelect when it changes, and
 * scales the rest down. While not dragging, it also eases the panel toward the nearest item.
 * Snapping pauses between BeginDrag and EndDrag calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class ScrollRectSnap : MonoBehaviour {
    public RectTransform itemHolderRectTransform;

    public Vector2 padding = new Vector2(200, 0);

    public RectTransform scrollPanel; //Reference to the Panel holding the items

    public GameObject[] items; //Our items to snap to

    /// <summary>
    /// Absolute world x of each item, refilled every Update; Start sizes it to match items.
    /// </summary>
    float[] distance;
    bool isDragging;
    /// <summary>
    /// Spacing in anchored units between the first two items, cut to an int; the panel target for
    /// item n is -n times this value.
    /// </summary>
    int itemDistance;

    public float selectedItemZposition = 300;
    public float selectedSize = 2;
    public float rotateSpeed = 20;
    public bool alwaysInFocus = true; // if it is false it will have focus if center position is touch
    /// <summary>
    /// When false, no item counts as selected, so every item shrinks and fires OnDeselect.
    /// </summary>
    public bool isFocus = true;
    private int minItemNum;
    /// <summary>
    /// Holds the last item sent to OnSelect, so OnSelect fires only when the nearest item changes.
    /// A click on the panel clears it, which makes the same Update select again.
    /// </summary>
    public GameObject lastSelectedItem;

    public delegate void Initialize();
    public delegate void PanelSelect ();
    public delegate void Select(GameObject item);
    public delegate void Deselect(GameObject item);

    public event Initialize OnInitialized;
    public event PanelSelect OnPanelSelect;
    public event Select OnSelect;
    public event Deselect OnDeselect;


    /// <summary>
    /// Items are copies of the given prefabs, so the caller's objects are left as they are. The
    /// holder stretches to the whole canvas (anchors 0 to 1) and is scaled by itemHolderSize. The
    /// content is a 100 by 100 box anchored at the holder's center. Scrolling is horizontal only
    /// and unbounded, because Update does the positioning.
    /// </summary>
    public static ScrollRectSnap Create(List<GameObject> items, Canvas canvas, Vector3 itemHolderSize) {
        Vector3 scale = new Vector3 (1, 1, 1);

        var itemHolder = new GameObject ();
        itemHolder.name = "ItemHolder";
        itemHolder.transform.parent = canvas.transform;
        itemHolder.transform.localPosition = Vector3.zero;
        itemHolder.transform.localScale = itemHolderSize;

        var scrollPanel = new GameObject ();
        scrollPanel.name = "ScrollPanel";
        scrollPanel.transform.parent = canvas.transform;
        scrollPanel.transform.localScale = scale;
        scrollPanel.transform.parent = itemHolder.transform;
        scrollPanel.transform.localPosition = Vector3.zero;

        GameObject[] _items = new GameObject[items.Count];

        for (int i = 0; i < items.Count; i++) {
            var item = Instantiate (items [i]);
            item.name = items [i].name;
            item.transform.parent = scrollPanel.transform;
            item.transform.localScale = scale;
            item.transform.localPosition = Vector3.zero;
            _items [i] = item;
        }

        RectTransform itemHolderRectTransform = itemHolder.AddComponent<RectTransform> ();
        itemHolderRectTransform.anchorMax = scale;
        itemHolderRectTransform.anchorMin = new Vector2(0, 0);
        itemHolderRectTransform.sizeDelta = new Vector2 (0, 0);

        RectTransform scrollPanelRectTransform = scrollPanel.AddComponent<RectTransform> ();
        scrollPanelRectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
        scrollPanelRectTransform.anchorMin = new Vector2 (0.5f, 0.5f);
        scrollPanelRectTransform.sizeDelta = new Vector2 (100, 100);

        ScrollRect scroll = itemHolder.AddComponent<ScrollRect> ();
        scroll.content = scrollPanelRectTransform;
        scroll.movementType = ScrollRect.MovementType.Unrestricted;
        scroll.vertical = false;

        // The Mask clips only when the holder has a Graphic. The Image also makes the holder a
        // raycast target, which CheckFocus compares against.
        Image image = itemHolder.AddComponent<Image> ();

        Mask mask = itemHolder.AddComponent<Mask> ();
        mask.showMaskGraphic = false;

        var snap = itemHolder.AddComponent<ScrollRectSnap> ();
        snap.scrollPanel = scrollPanelRectTransform;
        snap.items = _items;
        snap.itemHolderRectTransform = itemHolderRectTransform;

        return snap;
    }

    void Awake () {

    }

    /// <summary>
    /// Needs at least two items, because items[1] is read. With padding (200, 0), item 0 stays at 0
    /// and item 1 moves to 200, so itemDistance is 200.
    /// </summary>
    void Start () {
        SetPadding ();

        distance = new float[items.Length];

        // Get distance between items
        itemDistance = (int) Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.x - items[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    /// <summary>
    /// Item 0 keeps its position. Item i gets x equal to i times padding.x, and its y shifts by i
    /// times padding.y. For example, padding (200, 0) puts items at 0, 200 and 400. OnInitialized
    /// fires after the items are placed.
    /// </summary>
    private void SetPadding () {
        Vector2 pad = this.padding;
        for (int i = 1; i < items.Length; i++) {
            items [i].transform.localPosition = new Vector2 (pad.x, items [i].transform.localPosition.y + pad.y);
            pad += this.padding;
        }
        if (OnInitialized != null) {
            OnInitialized.Invoke ();
        }
    }

 
    void Update () {
        if (Notification.Notify.isOpened) return; 
    // to stop moving when notification page comes

        CheckFocus ();

        for (int i = 0; i < items.Length; i++) {
            distance [i] = Mathf.Abs (-items [i].transform.position.x);
        }

        // Ties are possible. The loop treats every item at the minimum as selected, and minItemNum
        // ends on the last of them.
        float minDistance = Mathf.Min (distance);
        for (int a = 0; a < items.Length; a++) {
            if (minDistance == distance [a] && isFocus) {
                minItemNum = a;
                items [a].transform.localScale = Vector3.Lerp (items [a].transform.localScale, new Vector3 (selectedSize, selectedSize, selectedSize), 10f * Time.deltaTime);
                // OnSelect fires only when the nearest item changes, but OnDeselect fires every
                // frame for every other item.
                if (OnSelect != null && lastSelectedItem != items[a]) {
                    lastSelectedItem = items[a];
                    OnSelect.Invoke (items [a]);
                }
            } else {
                // The factor 10 times deltaTime closes about a sixth of the remaining gap per
                // frame at 60 fps.
                items [a].transform.localScale = Vector3.Lerp (items [a].transform.localScale, new Vector3 (1, 1, 1), 10f * Time.deltaTime);
                if (OnDeselect != null) {
                    OnDeselect.Invoke(items [a]);
                }
            }
        }

        if (!isDragging) {
            // For item 2 with spacing 200 the target is -400, which slides the panel left so item
            // 2 lands where item 0 began.
            LerpToItem (minItemNum * -itemDistance);
        }
    }

    /// <summary>
    /// A click whose raycast hits the holder itself clears lastSelectedItem, raises OnPanelSelect
    /// if anyone listens, and returns without changing isFocus. Otherwise, when alwaysInFocus is
    /// off, focus is true only on frames where a click hits any UI, and false on all other frames.
    /// </summary>
    void CheckFocus () {
        if (Input.GetMouseButtonDown (0)) {
            var eventDataCurrentPosition = new PointerEventData (EventSystem.current);
            eventDataCurrentPosition.position = Input.mousePosition;
            var results = new List<RaycastResult> ();
            EventSystem.current.RaycastAll (eventDataCurrentPosition, results);
        
            if (results.Count > 0) {
                for (int i = 0; i < results.Count; i++) {
                    if (results [i].gameObject == gameObject) {
                        if (OnPanelSelect != null) {
                            lastSelectedItem = null;
                            OnPanelSelect.Invoke ();
                        }
                        return;
                    }
                }
            }
        }
        if (alwaysInFocus)
            return;

        if (Input.GetMouseButtonDown (0)) {
            var eventDataCurrentPosition = new PointerEventData (EventSystem.current);
            eventDataCurrentPosition.position = Input.mousePosition;
            var results = new List<RaycastResult> ();
            EventSystem.current.RaycastAll (eventDataCurrentPosition, results);

            if (results.Count > 0) {
                isFocus = true;
                return;
            }
        }
        isFocus = false;
    }

    void Rotate (GameObject g) {
        g.transform.Rotate (transform.up, rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Covers only part of the distance each frame, so the panel approaches the target gradually
    /// instead of landing on it in one step.
    /// </summary>
    void LerpToItem (int position) {
        float newX = Mathf.Lerp (scrollPanel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2 (newX, scrollPanel.anchoredPosition.y);

        scrollPanel.anchoredPosition = newPosition;
    }

    public void BeginDrag () {
        isDragging = true;
    }

    public void EndDrag () {
        isDragging = false;
    }
}
