// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): plain holders.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        Material mat;
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// A Graphic with no material gets a new Material of its own here, unlike Unity, which
        /// falls back to a shared default material.
        /// </summary>
        public virtual Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var r = canvasRenderer;
            r.from = r.GetAlpha(); r.to = alpha; r.duration = duration; r.unscaled = ignoreTimeScale;
            r.start = ignoreTimeScale ? Time.unscaledNow : Time.now;
            r.fading = true;
            if (duration <= 0) r.GetAlpha();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public void SetNativeSize()
        {
            if (sprite != null) GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : EventSystems.UIBehaviour { }

    public class Button : Selectable { }

    public class Scrollbar : Selectable
    {
        public float size;
    }
}
