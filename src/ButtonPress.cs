using UnityEngine;

public class ButtonPress : MonoBehaviour {
	public bool isPress;
	public bool didPress;

	// NGUI sends OnPress while the button is held and OnClick when it is let go over it
	void OnPress (bool isPressed) {
		isPress = isPressed;
	}

	void OnClick () {
		didPress = true;
	}
}
