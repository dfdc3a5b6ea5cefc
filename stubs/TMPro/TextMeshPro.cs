// Stand-in for TextMesh Pro (TMPro): a 3D text that keeps its string and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
