// Stand-in for UnityEngine.CanvasGroup (the Unity engine is not available here). Nothing is drawn; it keeps the group's alpha.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        /// <summary>The group's opacity, kept between 0 and 1.</summary>
        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }
    }
}
