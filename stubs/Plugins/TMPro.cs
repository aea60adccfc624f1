// Stand-in for the TextMesh Pro UI text component: only its text and colour.
using UnityEngine;

namespace TMPro {
    public class TextMeshProUGUI : MonoBehaviour {
        public string text = "";
        public Color color = Color.white;
    }
}
