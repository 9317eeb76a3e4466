// Stand-in for TextMesh Pro (TMPro): a text component; the text is kept and read back. Colour, alpha and the rest come
// from the UI Graphic base of the engine stand-in.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
