// Stand-in for the standard assets' MotionBlur image effect: a plain component (nothing renders).
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour { }
}
