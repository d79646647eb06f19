// Stand-in for the engine's scene manager and UI, and for TextMeshPro's text: the members that the
// scripts use. Nothing is drawn.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string sActive;

        public static Scene GetActiveScene() => new Scene { name = sActive };
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float mValue;
        public float maxValue = 1f;

        public float value
        {
            get => mValue;
            set => mValue = System.Math.Clamp(value, 0f, maxValue);
        }
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
