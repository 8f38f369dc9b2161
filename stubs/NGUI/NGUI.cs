// Stand-in for NGUI (the game's UI kit): labels, sprites, inputs, a popup list and the alpha and position tweens, with nothing drawn.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UIInput : MonoBehaviour {
	public string value = "";
}

public class UIPopupList : MonoBehaviour {
	public static UIPopupList current;
	public List<string> items = new List<string> ();
	public List<EventDelegate> onChange = new List<EventDelegate> ();
	string selection = "";

	public string value {
		get { return selection; }
		set {
			selection = value;
			current = this;
			foreach (var d in onChange.ToArray ()) d.callback ();
		}
	}
}

public class EventDelegate {
	public delegate void Callback ();
	internal Callback callback;

	public static void Add (List<EventDelegate> list, Callback callback) { list.Add (new EventDelegate { callback = callback }); }
}

// factor 0 is the tween's "from", 1 its "to"; Update moves it over the duration
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float factor;
	float direction;

	public void Play (bool forward = true) { direction = forward ? 1f : -1f; }
	public void PlayForward () { Play (true); }
	public void PlayReverse () { Play (false); }

	public void ResetToBeginning () {
		factor = direction < 0 ? 1f : 0f;
		Apply (factor);
	}

	void Update () {
		// Nothing moves until Play is called here, unlike NGUI, where an enabled tweener plays by
		// itself.
		if (direction == 0) return;
		factor = System.Math.Clamp (factor + direction * Time.deltaTime / duration, 0f, 1f);
		Apply (factor);
		if (factor == 0f || factor == 1f) direction = 0;
	}

	protected abstract void Apply (float f);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;
	/// <summary>
	/// Only this number changes here; NGUI's TweenAlpha also sets its widget's alpha.
	/// </summary>
	protected override void Apply (float f) { value = from + (to - from) * f; }
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	protected override void Apply (float f) { transform.position = Vector3.Lerp (from, to, f); }
}
