// Stand-in for the UIEffect package (UI shader effects component): a plain holder.
public class UIEffect : UnityEngine.MonoBehaviour
{
}
