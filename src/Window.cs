/*
 * Wraps a UI content panel in a window that scales and fades in and out. Init sizes the frame to
 * the content plus a border, caches its canvas parts, starts it hidden and clamps it on screen.
 * Open and Close only set the closing flag (Open also resets t to 1), while Update moves t toward
 * 0 when opening and toward 1 when closing. Once fully closed, the window is deactivated and, if
 * destoyOnClose is set, destroyed. closeEvent fires when an open window is closed, which is how
 * managers learn about it.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void WindowClosingEvent(Window window);

public class Window : MonoBehaviour
{
    public bool closing { get; private set; }

    [Range(0, 1)]
    public float startSize;
    public float speed;
    public float borderWidth;

    public Text headerText;
    public RectTransform content;

    float t;
    CanvasGroup canvasGroup;
    RectTransform rectTransform;
    RectTransform canvas;
    public RectTransform dragBarTransform;
    DragBar dragBar;

    public bool destoyOnClose;

    public event WindowClosingEvent closeEvent;

    public void Init()
    {
        // Starting in the closing state means the first Open call opens the window instead of
        // toggling it shut.
        closing = true;

        canvasGroup = GetComponentInParent<CanvasGroup>();
        rectTransform = (RectTransform)transform;
        canvas = GetComponentInParent<Canvas>().gameObject.GetComponent<RectTransform>();

        dragBarTransform = (RectTransform)transform.GetChild(0);
        dragBar = GetComponentInChildren<DragBar>();

        // The content rect must already be laid out, because the frame takes its size plus
        // borderWidth on each axis.
        rectTransform.sizeDelta = new Vector2(content.rect.width + borderWidth, content.rect.height + borderWidth);

        gameObject.SetActive(false);
        UpdateName();
        ClampToWindow();
    }

    public bool Open()
    {    
        // Calling Open on an open window closes it and returns false. Callers should track the
        // window only when true comes back.
        if (!closing)
        {
            Close();
            return false;
        }
        
        t = 1;
        gameObject.SetActive(true);
        rectTransform.SetAsLastSibling();
        transform.localScale = Vector3.one * startSize;
        closing = false;
        return true;
    }

    public void Close()
    {
        // The event only fires for a window that was open, so repeated Close calls notify
        // listeners once.
        if (closeEvent != null && !closing) closeEvent(this);
        closing = true;
    }

    void Update()
    {
        // t moves by speed per unscaled second, so the animation also runs when time scale is
        // zero. Alpha stays 1 while t is at most 0.5 and falls to 0 at t = 1. Example: t = 0.75
        // gives alpha 0.5.
        t += Time.unscaledDeltaTime * (closing ? 1 : -1) * speed;
        t = Mathf.Clamp01(t);
        transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * startSize, t);
        canvasGroup.alpha = Mathf.Lerp(0, 1, 2 - t * 2);

        // Clamp01 makes t land exactly on 1 after closing, so this check succeeds.
        if (t == 1)
        {
           gameObject.SetActive(false);
            if (destoyOnClose)
            {
                Destroy(gameObject);
            }
        }
    }

    public void UpdateName()
    {
        // The header uses the WindowName label if present and falls back to the content object's
        // name. A TabWindow content also receives the header Text so it can change it.
        if (content.GetComponent<WindowName>() != null)
        {
            headerText.text = content.GetComponent<WindowName>().windowName;
        }
        else
        {
            headerText.text = content.gameObject.name;
        }

        if (content.GetComponent<TabWindow>())
        {
            content.GetComponent<TabWindow>().headerText = headerText;
        }
    }

    public bool UpdateDragBar()
    {
        bool dragging = dragBar.UpdateDragBar();
        ClampToWindow();
        return dragging;
    }

    /// <summary>
    /// Makes sure the window can't be dragged to far off screen
    /// </summary>
    void ClampToWindow()
    {
        Vector3 pos = rectTransform.localPosition;

        // The window cannot go within 40 units of the canvas's bottom or top edge. The top limit
        // is lowered further by the drag bar's height, so the bar stays reachable.
        Vector3 minPosition = canvas.rect.min + Vector2.up * 40 - rectTransform.rect.min;

        Vector3 maxPosition = canvas.rect.max - Vector2.up * 40 - rectTransform.rect.max - Vector2.up * dragBarTransform.rect.height;

        pos.x = Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);

        rectTransform.localPosition = pos;
    }
}
