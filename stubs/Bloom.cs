// Stand-in for the Standard Assets Bloom image effect (UnityStandardAssets.ImageEffects): the glow the game switches with enabled.
namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : UnityEngine.MonoBehaviour
    {
    }
}
