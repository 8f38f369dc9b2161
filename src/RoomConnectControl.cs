/*
 * Resets the shared race counters, connects under the saved playerName and joins a random room, or
 * creates an open room for four when that fails, then spawns carPrefabName at the origin once
 * inside.
 */
using UnityEngine;

public class RoomConnectControl : MonoBehaviour {
	public static int connectedCars;
	public static int finishedCars;
	public static bool canStartNow;

	public string carPrefabName;

	void Start () {
		connectedCars = 0;
		finishedCars = 0;
		canStartNow = false;

		PhotonNetwork.playerName = PlayerPrefs.GetString ("playerName");
		PhotonNetwork.ConnectUsingSettings ("1.0");
	}

	void OnJoinedLobby () {
		PhotonNetwork.JoinRandomRoom ();
	}

	void OnPhotonRandomJoinFailed () {
		PhotonNetwork.CreateRoom (null, true, true, 4);
	}

	void OnJoinedRoom () {
		PhotonNetwork.Instantiate (carPrefabName, Vector3.zero, Quaternion.identity, 0);
	}
}
