// Stand-in for Unity's standard image effects: the motion blur on the camera, a component with no drawing.
namespace UnityStandardAssets.ImageEffects {
	public class MotionBlur : UnityEngine.MonoBehaviour { }
}
