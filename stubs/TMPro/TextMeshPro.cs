// Stand-in for the TextMesh Pro plug-in: a text label component holding its text and colour.
namespace TMPro {
    using UnityEngine;

    public class TextMeshPro : MonoBehaviour {
        public string text;
        public Color color;
    }
}
