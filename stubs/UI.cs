// Stand-in for Unity's UI here, not the engine.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
