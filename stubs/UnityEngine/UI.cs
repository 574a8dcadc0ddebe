// A plain stand-in for the Unity engine's UI, not the engine: nothing is drawn, each part keeps what
// it shows. SceneManagement is imported by the scripts but nothing of it is called.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Image image;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
