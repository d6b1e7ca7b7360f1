// Stand-in for the UI line-renderer add-on (UnityEngine.UI.Extensions): it keeps the line's points;
// drawing them is the renderer's work, and there is none here.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Behaviour
    {
        public Vector2[] Points;

        // Asks the renderer to redraw the line.
        public void SetVerticesDirty() { }
    }
}
