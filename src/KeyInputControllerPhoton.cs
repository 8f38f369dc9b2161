/*
 * Turns keyboard or on-screen button and tilt input into throttle, brake, handbrake and steering
 * values each frame, and writes them into every car in carControllers that a player may drive.
 * Start caches the five button components, then turns the component off unless the RCC settings
 * select the mobile controller type, so Update only runs in that mode. Update picks a source from
 * isMobile and the useAccelerometer preference, mirrors steering while reverseNow is set, and sums
 * the left, right, wheel and tilt terms into one steerInput. ChangeController switches the shared
 * RCC steering flags that Update reads.
 */
using UnityEngine;

public class KeyInputControllerPhoton : MonoBehaviour
{
	/// <summary>
	/// Cars that receive the input; a car whose canControl is false is skipped that frame and keeps
	/// the last values written to it.
	/// </summary>
	public RCC_CarControllerV3[] carControllers;
	private float gasInput;
	private float brakeInput; 
	private float leftInput; 
	private float rightInput; 
	private float steeringWheelInput; 
	private float handbrakeInput;
	private float gyroInput;
	/// <summary>
	/// Sent unchanged as boostInput to every controlled car, since nothing in this class writes it.
	/// </summary>
	private float NOSInput = 1f;
	private Vector3 orgBrakeButtonPos; 
	public bool isMobile; 
	public ButtonPress btnLeft;
	public ButtonPress btnRight;
	public ButtonPress btnThrottle;
	public ButtonPress btnBrake;
	public ButtonPress btnHandBrake;
	/// <summary>
	/// When true, Update swaps which keys, buttons or tilt direction steer left and right, and
	/// flips the sign of the tilt term.
	/// </summary>
	public bool reverseNow;

	void Start()
	{
		// The buttons are looked up before the controller type check, so the references exist even
		// when the component turns itself off; a missing object makes GameObject.Find return null
		// and the GetComponent call throw.
		btnLeft = GameObject.Find ("btnLeft").GetComponent<ButtonPress> ();
		btnRight = GameObject.Find ("btnRight").GetComponent<ButtonPress> ();
		btnThrottle = GameObject.Find ("btnThrottle").GetComponent<ButtonPress> ();
		btnBrake = GameObject.Find ("btnBrake").GetComponent<ButtonPress> ();
		btnHandBrake = GameObject.Find ("btnHandBrake").GetComponent<ButtonPress> ();

		// A saved useAccelerometer value of 1 hides the left and right buttons, because Update
		// then steers from tilt instead.
		if (PlayerPrefs.GetInt ("useAccelerometer") == 1) {
			btnLeft.gameObject.SetActive (false);
			btnRight.gameObject.SetActive (false);
		}

		// Turning the component off here stops Update from running, so no input reaches the cars
		// outside mobile mode.
		if (RCC_Settings.Instance.controllerType != RCC_Settings.ControllerType.Mobile) {
			this.enabled = false;
			return;
		}

		GetVehicles();
	}

	public void GetVehicles()
	{
	}

    void Update()
	{
		// If both flags are true, the first check clears the accelerometer flag, so the second
		// check no longer matches and the steering wheel wins.
		if (RCC_Settings.Instance.useSteeringWheelForSteering && RCC_Settings.Instance.useAccelerometerForSteering) 
			RCC_Settings.Instance.useAccelerometerForSteering=false;
		if (RCC_Settings.Instance.useAccelerometerForSteering && RCC_Settings.Instance.useSteeringWheelForSteering) 
			RCC_Settings.Instance.useSteeringWheelForSteering=false;
		if(!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering){}
		
		if (!reverseNow) {

			if (!isMobile) {
				// Only the sign of the axis counts: any positive value gives gas 1 and any
				// negative value gives brake 1, so keyboard input is never partial.
				if (Input.GetAxis ("Vertical") > 0) {
					gasInput = 1;
					brakeInput = 0; 
				} else if (Input.GetAxis ("Vertical") < 0) { 
					brakeInput = 1; 
					gasInput = 0;
				} else { 
					brakeInput = 0;
					gasInput = 0; 
				}

				if (Input.GetAxis ("Horizontal") > 0) {
					rightInput = 1;
					leftInput = 0;
				} else if (Input.GetAxis ("Horizontal") < 0) {
					leftInput = 1;
					rightInput = 0;
				} else {
					rightInput = 0;
					leftInput = 0;
				}

				handbrakeInput = System.Convert.ToInt32 (Input.GetKey ("space"));
			} else {
				
				if (PlayerPrefs.GetInt ("useAccelerometer") == 1) {
					// Throttle is checked first, so holding both pedal buttons gives gas 1 and
					// brake 0.
					if (btnThrottle.isPress == true) {
						gasInput = 1;
						brakeInput = 0;
					} else {
						if (btnBrake.isPress == true) {
							gasInput = 0;
							brakeInput = 1;
						} else {
							brakeInput = 0;
							gasInput = 0;
						}
					}

					if (btnHandBrake.isPress == true) {
						handbrakeInput = 1;
					} else {
						handbrakeInput = 0;
					}

					// Tilt is scaled by 2.5 with no clamp: x = -0.4 gives leftInput -(-0.8 - 0.2)
					// = 1.0, and x = 0.2 gives rightInput 0.5.
					if (Input.acceleration.x < 0) {
						rightInput = 0;
						leftInput = -(Input.acceleration.x + Input.acceleration.x + Input.acceleration.x /2);
					} else if (Input.acceleration.x > 0) {
						rightInput = Input.acceleration.x + Input.acceleration.x + Input.acceleration.x /2;
						leftInput = 0;
					} else {
						rightInput = 0;
						leftInput = 0;
					}
				} else {
					if (btnThrottle.isPress == true) {
						gasInput = 1;
						brakeInput = 0;
					} else {
						if (btnBrake.isPress == true) {
							gasInput = 0;
							brakeInput = 1;
						} else {
							brakeInput = 0;
							gasInput = 0;
						}
					}

					if (btnHandBrake.isPress == true) {
						handbrakeInput = 1;
					} else {
						handbrakeInput = 0;
					}

					// Left is checked first, so pressing both steering buttons steers left.
					if (btnLeft.isPress == true) {
						leftInput = 1;
						rightInput = 0;
					} else {
						if (btnRight.isPress == true) {
							leftInput = 0;
							rightInput = 1;
						} else {
							leftInput = 0;
							rightInput = 0;
						}
					}
				}
			}
		} else {
				if (!isMobile) {
					if (Input.GetAxis ("Vertical") > 0) {
						gasInput = 1;
						brakeInput = 0; 
					} else if (Input.GetAxis ("Vertical") < 0) { 
						brakeInput = 1; 
						gasInput = 0;
					} else { 
						brakeInput = 0;
						gasInput = 0; 
					}

					if (Input.GetAxis ("Horizontal") > 0) {
						leftInput = 1;
						rightInput = 0;
					} else if (Input.GetAxis ("Horizontal") < 0) {
						rightInput = 1;
						leftInput = 0;
					} else {
						rightInput = 0;
						leftInput = 0;
					}

					handbrakeInput = System.Convert.ToInt32 (Input.GetKey ("space"));
				} else {
					
					if (PlayerPrefs.GetInt ("useAccelerometer") == 1) {
						if (btnThrottle.isPress == true) {
							gasInput = 1;
							brakeInput = 0;
						} else {
							if (btnBrake.isPress == true) {
								gasInput = 0;
								brakeInput = 1;
							} else {
								brakeInput = 0;
								gasInput = 0;
							}
						}

						if (btnHandBrake.isPress == true) {
							handbrakeInput = 1;
						} else {
							handbrakeInput = 0;
						}

						// Same 2.5 scaling as the forward branch with the sides swapped: x = 0.2
						// gives leftInput 0.5 and a steerInput of -0.5.
						if (Input.acceleration.x < 0) {
							leftInput = 0;
							rightInput = -(Input.acceleration.x + Input.acceleration.x + Input.acceleration.x /2);
						} else if (Input.acceleration.x > 0) {
							leftInput = Input.acceleration.x + Input.acceleration.x + Input.acceleration.x /2;
							rightInput = 0;
						} else {
							rightInput = 0;
							leftInput = 0;
						}
					} else {
						if (btnThrottle.isPress == true) {
							gasInput = 1;
							brakeInput = 0;
						} else {
							if (btnBrake.isPress == true) {
								gasInput = 0;
								brakeInput = 1;
							} else {
								brakeInput = 0;
								gasInput = 0;
							}
						}

						if (btnHandBrake.isPress == true) {
							handbrakeInput = 1;
						} else {
							handbrakeInput = 0;
						}

						if (btnLeft.isPress == true) {
							leftInput = 0;
							rightInput = 1;
						} else {
							if (btnRight.isPress == true) {
								leftInput = 1;
								rightInput = 0;
							} else {
								leftInput = 0;
								rightInput = 0;
							}
						}
					}
				}
			}

		// This tilt term comes from the RCC setting, separate from the useAccelerometer preference
		// above; when both are on they add: x = 0.2 with sensitivity 2 gives 0.5 + 0.4 = 0.9.
		if (RCC_Settings.Instance.useAccelerometerForSteering)
			gyroInput = Input.acceleration.x * RCC_Settings.Instance.gyroSensitivity * (reverseNow ? -1 : 1);
		else
			gyroInput = 0;

		for (int i = 0; i < carControllers.Length; i++)
		{
			// With an RCC_AICarController on this object, its enabled flag decides for all cars
			// whether player input applies; without one, each car's own AIController flag decides.
			if(gameObject.GetComponent<RCC_AICarController>())
			{
				if(carControllers[i].canControl && !gameObject.GetComponent<RCC_AICarController>().enabled)
				{
					carControllers[i].gasInput = gasInput;
					carControllers[i].brakeInput = brakeInput;
					carControllers[i].steerInput = -leftInput + rightInput + steeringWheelInput + gyroInput;
					carControllers[i].handbrakeInput = handbrakeInput;
					carControllers[i].boostInput = NOSInput;
				}
			}
			else
			{
				if(carControllers[i].canControl && !carControllers[i].AIController)
				{
					carControllers[i].gasInput = gasInput;
					carControllers[i].brakeInput = brakeInput;
					carControllers[i].steerInput = -leftInput + rightInput + steeringWheelInput + gyroInput;
					carControllers[i].handbrakeInput = handbrakeInput;
					carControllers[i].boostInput = NOSInput;
				}
			}
		}
	}

	float GetInput(RCC_UIController button)
	{
		if(button == null)
			return 0f;

		return button.input;
	}

	/// <summary>
	/// Does nothing when the scene has no RCC_Camera.
	/// </summary>
	public void ChangeCamera()
	{
		if(FindObjectOfType<RCC_Camera>())
			FindObjectOfType<RCC_Camera>().ChangeCamera();
	}

	/// <summary>
	/// Index 0 uses the on-screen buttons only, 1 uses tilt and 2 uses the steering wheel; any
	/// other index leaves the settings unchanged.
	/// </summary>
	public void ChangeController(int index)
	{
		switch(index)
		{
		//Dual Mobile Controller
		case 0:
			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
			break;
		//Accelerometer
		case 1:
			RCC_Settings.Instance.useAccelerometerForSteering = true;
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
			break;
		//Steering Wheel
		case 2:
			RCC_Settings.Instance.useAccelerometerForSteering = false;
			RCC_Settings.Instance.useSteeringWheelForSteering = true;
			break;
		}
	}
}
