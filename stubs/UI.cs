// Stand-in for the engine's UI (UnityEngine.UI.Image, Button) and TextMesh Pro's text
// (TMPro.TextMeshProUGUI): data holders, nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
