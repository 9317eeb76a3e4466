// Stand-in for DoozyUI (UI panels, buttons, notifications): no animation. Show/Hide set the panel's visibility at once,
// and the GameObject is switched off at the next frame after a hide (switched on again by Show).
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public class LoopMove { public float startDelay; }
        public class LoopAnimations { public LoopMove move = new LoopMove(); }

        public LoopAnimations loopAnimations = new LoopAnimations();

        bool? visible;

        public bool isVisible { get { return visible ?? gameObject.activeSelf; } }

        public void Show(bool instantAction) { visible = true; gameObject.SetActive(true); }

        // As with "disable when hidden", the object is switched off once the hide has run, at the next frame; a Show
        // before then keeps it on.
        public void Hide(bool instantAction)
        {
            visible = false;
            if (gameObject.activeInHierarchy) StartCoroutine(disableWhenHidden());
        }

        System.Collections.IEnumerator disableWhenHidden()
        {
            yield return null;
            if (visible == false) gameObject.SetActive(false);
        }
    }

    public class UIButton : MonoBehaviour
    {
        public bool allowMultipleClicks;
        public bool interactable = true;

        public void DisableButton() { interactable = false; }

        public void EnableButton() { interactable = true; }
    }

    public class UINotification : MonoBehaviour
    {
        public string title, message;

        public RectTransform RectTransform { get { return GetComponent<RectTransform>(); } }

        public void HideNotification(bool forced = false) { Destroy(gameObject); }
    }

    public class UINotificationManager : MonoBehaviour
    {
        // Instantiates the prefab, keeps title and message on its UINotification and shows the message in its first text.
        public UINotification ShowNotification(GameObject notificationPrefab, float lifetime, bool addToNotificationQueue, string title, string message, Sprite icon)
        {
            GameObject go = notificationPrefab != null ? Instantiate(notificationPrefab) : new GameObject("UINotification");
            UINotification n = go.GetComponent<UINotification>();
            if (n == null) n = go.AddComponent<UINotification>();
            n.title = title;
            n.message = message;
            TMPro.TMP_Text text = go.GetComponentInChildren<TMPro.TMP_Text>();
            if (text != null) text.text = message;
            go.SetActive(true);
            return n;
        }
    }

    public class UIManager : MonoBehaviour
    {
        static UINotificationManager notificationManager;

        public static UINotificationManager NotificationManager {
            get {
                if (notificationManager == null) notificationManager = new GameObject("UINotificationManager").AddComponent<UINotificationManager>();
                return notificationManager;
            }
        }
    }
}
