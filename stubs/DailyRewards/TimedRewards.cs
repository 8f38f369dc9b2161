// Stand-in for the Daily Rewards plug-in (TimedRewards): only the reward timer that the game restarts.
namespace com.niobiumstudios.dailyrewards {
	public class TimedRewards : UnityEngine.MonoBehaviour {
		public static TimedRewards instance;
		public System.DateTime timerStart;

		void Awake () { instance = this; }

		public void Reset () {
			timerStart = System.DateTime.Now;
			UnityEngine.Debug.Log ("daily reward timer restarted");
		}
	}
}
