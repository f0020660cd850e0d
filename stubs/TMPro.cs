// Stand-in for TextMeshPro (TMPro): a 3D text label's string, colour and alignment, no drawing.
namespace TMPro
{
    using UnityEngine;

    public enum TextAlignmentOptions { TopLeft, Center, BottomLeft, BottomRight }

    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
    }
}
