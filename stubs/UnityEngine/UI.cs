// Stand-in for Unity's UI components (UnityEngine.UI Text, Image and Button). A Button holds the
// handler the editor would bind: a target behaviour, a method name and an argument.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(0, 0, 0);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        private MonoBehaviour _target;
        private string _method;
        private object _argument;

        public void Bind(MonoBehaviour target, string method, object argument = null)
        {
            _target = target;
            _method = method;
            _argument = argument;
        }

        public void Click() { Engine.Call(_target, _method, _argument); }
    }
}
