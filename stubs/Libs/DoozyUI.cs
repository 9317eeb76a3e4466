// Stand-in for DoozyUI (UI panels, buttons, notifications): no animation. Show/Hide set the panel's visibility at once,
// and the GameObject's active state follows it, so isVisible reads activeSelf.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public class LoopMove { public float startDelay; }
        public class LoopAnimations { public LoopMove move = new LoopMove(); }

        public LoopAnimations loopAnimations = new LoopAnimations();

        public bool isVisible { get { return gameObject.activeSelf; } }

        public void Show(bool instantAction) { gameObject.SetActive(true); }

        public void Hide(bool instantAction) { gameObject.SetActive(false); }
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
