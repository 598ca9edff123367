// Stand-in for TextMesh Pro (TMPro.TextMeshPro): a text label with its color, visible character
// count and SetText's {0} formatting. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Color32 faceColor = new Color32(255, 255, 255, 255);
        public int maxVisibleCharacters = 99999;
        public void SetText(string format, float arg0) => text = string.Format(format ?? "", arg0);
        public void SetText(string format, float arg0, float arg1) => text = string.Format(format ?? "", arg0, arg1);
    }
}
