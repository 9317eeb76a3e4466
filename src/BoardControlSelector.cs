/*
 * Sizes, places and colours one selector image on the board's canvas. init centres the pivot,
 * records the current local position and scales the height to 0.8, and the set_ methods then move,
 * stretch and rotate it through a lazily fetched RectTransform. set_end_selector either keeps the
 * selector in the level-type colour or destroys it. While enabled, every selector is subscribed to
 * the static BoardControllerPuzzle.OnResetSelectors event and destroys itself when that event is
 * raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardControlSelector : MonoBehaviour, ICanvasRaycastFilter {

    private float pos_ini_x;
    private float pos_ini_y;
    public Sprite normalSelector;
    /// <summary>
    /// Assigned only in Start from the current level's type; each known type has its own colour,
    /// and any other type falls back to the normal colour.
    /// </summary>
    private Color32 finalSelector;
    private RectTransform rectTrans;
    private bool found;
    /// <summary>
    /// The handler is removed in both OnDisable and OnDestroy; removing a handler that is not
    /// attached is a no-op in C#, so the second removal does nothing.
    /// </summary>
    private void OnEnable()
    {
        BoardControllerPuzzle.OnResetSelectors += destroySelector;
    }

    private void OnDisable()
    {
        BoardControllerPuzzle.OnResetSelectors -= destroySelector;
    }

    private void OnDestroy()
    {
        BoardControllerPuzzle.OnResetSelectors -= destroySelector;
    }

    void Start()
    {
        switch (GameManager.instance.levelGetLevelType(GameManager.instance.levelGetCurrentLevelID()))
        {
            case Level.LevelType.normal:
                finalSelector = new Color32(173, 227, 84, 255);
                break;
            case Level.LevelType.rush:
                finalSelector = new Color32(255, 157, 72, 255);
                break;
            case Level.LevelType.shuffle:
                finalSelector = new Color32(255, 87, 88, 255);
                break;
            case Level.LevelType.manyBoards:
                finalSelector = new Color32(254, 124, 219, 255);
                break;
            case Level.LevelType.arcade:
                finalSelector = new Color32(154, 115, 202, 255);
                break;
            default:
                finalSelector = new Color32(173, 227, 84, 255);
                break;
        }

        // finalSelector is set only in this method, so if set_end_selector(true) ran before Start,
        // the found colour is applied again here; a selector that is not found gets a fixed
        // colour.
        if (found)
        {
            this.GetComponent<Image>().color = finalSelector;
        }
        else
        {
            this.GetComponent<Image>().color = new Color32(2, 59, 92, 255);
        }
    }

    public void init()
    {
        rectTrans = this.gameObject.GetComponent<RectTransform>();
        rectTrans.Rotate(0, 0, 0);
        rectTrans.pivot = new Vector2(0.5f, 0.5f);
        pos_ini_x = rectTrans.localPosition.x;
        pos_ini_y = rectTrans.localPosition.y;
        set_adjust_tam(1f,0.8f);
    }

    /// <summary>
    /// A found selector stays and takes the level colour; one that is not found is destroyed by
    /// Unity at the end of the frame.
    /// </summary>
    public void set_end_selector(bool foundParam)
    {
        found = foundParam;
        if (found)
        {
            this.GetComponent<Image>().color = finalSelector;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Resets the pivot to the centre and the scale to 1x1, which undoes init's 0.8 height scale,
    /// then adds to the current z rotation, so two calls with 45 leave it at 90 degrees.
    /// </summary>
    public void set_rotation(float rotate)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }

        set_adjust_pivot(0.5f, 0.5f);

        rectTrans.localScale = new Vector2(1, 1);
        rectTrans.Rotate(0, 0, rotate);
    }

    /// <summary>
    /// Rotating by minus the current z Euler angle brings z back to about 0; for example, a
    /// selector at 30 degrees is turned by -30.
    /// </summary>
    public void set_negative_rotation()
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }

        set_adjust_pivot(0.5f, 0.5f);

        rectTrans.localScale = new Vector2(1, 1);
        rectTrans.Rotate(0, 0, -this.transform.eulerAngles.z);
    }

    /// <summary>
    /// Only the width changes; the height is copied from the current sizeDelta.
    /// </summary>
    public void set_long(float tam)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }
        rectTrans.sizeDelta = new Vector2(tam, this.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void set_adjust_tam(float x, float y)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }
        rectTrans.localScale = new Vector2(x, y);
    }

    /// <summary>
    /// The offset is relative: (5, -3) moves the selector 5 units right and 3 down from where it is
    /// now.
    /// </summary>
    public void set_adjust_pos(float x, float y)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }
        rectTrans.localPosition = new Vector2(rectTrans.localPosition.x + x, rectTrans.localPosition.y + y);
    }

    public void set_start_position(float posX, float posY)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }
        pos_ini_x = posX;
        pos_ini_y = posY;
        rectTrans.localPosition = new Vector2(pos_ini_x, pos_ini_y);
    }

    public void set_adjust_pivot(float x, float y)
    {
        if (rectTrans == null)
        {
            rectTrans = this.gameObject.GetComponent<RectTransform>();
        }
        rectTrans.pivot = new Vector2(x, y);
    }

    /// <summary>
    /// Returning false makes the canvas raycaster ignore this graphic, so touches pass through the
    /// selector to whatever lies beneath it.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return false;
    }

    private void destroySelector()
    {
        Destroy(this.gameObject);
    }
}
