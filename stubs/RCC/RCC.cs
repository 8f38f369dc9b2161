// Stand-in for Realistic Car Controller (RCC): the car's inputs, its AI driver, the camera and the settings, with no vehicle physics.
using UnityEngine;

public class RCC_Settings {
	public static RCC_Settings Instance = new RCC_Settings ();
	public enum ControllerType { Keyboard, Mobile }
	public ControllerType controllerType;
	public bool useAccelerometerForSteering;
	public bool useSteeringWheelForSteering;
	public float gyroSensitivity = 2.5f;
}

public class RCC_CarControllerV3 : MonoBehaviour {
	public float gasInput, brakeInput, steerInput, handbrakeInput, boostInput;
	public bool canControl = true;
	public bool AIController;
}

public class RCC_AICarController : MonoBehaviour {
	void Start () { GetComponent<RCC_CarControllerV3> ().AIController = true; }
}

public class RCC_Camera : MonoBehaviour {
	public Transform playerCar;
	public int cameraMode;
	public void ChangeCamera () { cameraMode = (cameraMode + 1) % 4; }
}

public class RCC_UIController : MonoBehaviour {
	public float input;
}
