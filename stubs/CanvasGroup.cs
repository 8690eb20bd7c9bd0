// Stand-in for Unity's CanvasGroup (UnityEngine): the alpha of a UI subtree, which the game fades.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
