// Stand-in for Photon PUN classic (the online rooms): the game's server is not rebuilt; this answers here, with no rooms open but the one this player creates, and the host plays the other players.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonPlayer {
	public string name;
	public PhotonPlayer (string name) { this.name = name; }
}

public class Room {
	public bool open = true;
	public int playerCount = 1;
}

public class PunRPC : System.Attribute { }

public class PhotonMessageInfo {
	public PhotonPlayer sender;
}

public enum PhotonTargets { All, Others, AllBuffered }

public class PhotonView : MonoBehaviour {
	public PhotonPlayer owner;
	public bool isOwnerActive { get { return PhotonNetwork.playerList.Contains (owner); } }
	// the master client takes charge of a view whose owner has left
	public bool isMine { get { return owner == PhotonNetwork.player || (!isOwnerActive && PhotonNetwork.isMasterClient); } }

	public void RPC (string methodName, PhotonTargets target, params object[] parameters) {
		Debug.Log ("RPC " + methodName + " sent to " + target);
		if (target == PhotonTargets.AllBuffered) PhotonNetwork.buffered.Add (PhotonNetwork.player);
		if (target != PhotonTargets.Others) Run (methodName, PhotonNetwork.player, parameters);
	}

	internal void Run (string methodName, PhotonPlayer sender, object[] parameters) {
		foreach (var c in GetComponents<MonoBehaviour> ()) {
			var m = c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || !m.IsDefined (typeof (PunRPC))) continue;
			var args = parameters.ToList ();
			if (m.GetParameters ().Length > args.Count) args.Add (new PhotonMessageInfo { sender = sender });
			try {
				m.Invoke (c, args.ToArray ());
			} catch (TargetInvocationException e) {
				Debug.Log ("error in RPC " + methodName + ": " + e.InnerException);
			}
		}
	}
}

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView> (); } }
	}
}

public static class PhotonNetwork {
	public static PhotonPlayer player = new PhotonPlayer ("");
	public static Room room;
	public static List<PhotonPlayer> playerList = new List<PhotonPlayer> ();
	internal static List<PhotonPlayer> buffered = new List<PhotonPlayer> ();
	// what PhotonNetwork.Instantiate can make, by name, as the Resources folder holds them
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool isMasterClient { get { return room != null && playerList.FirstOrDefault () == player; } }

	/// <summary>
	/// Callbacks arrive at once inside this call here, unlike PUN, which connects asynchronously
	/// and calls them in later frames.
	/// </summary>
	public static void ConnectUsingSettings (string gameVersion) {
		Debug.Log ("Photon: connected as " + playerName);
		Engine.Broadcast ("OnJoinedLobby");
	}

	public static void JoinRandomRoom () {
		Debug.Log ("Photon: no open room to join");
		Engine.Broadcast ("OnPhotonRandomJoinFailed");
	}

	/// <summary>
	/// isVisible is ignored and maxPlayers is only logged, so Join lets any number in, while PUN's
	/// server refuses players once the room is full.
	/// </summary>
	public static void CreateRoom (string roomName, bool isVisible, bool isOpen, int maxPlayers) {
		room = new Room { open = isOpen };
		playerList.Add (player);
		Debug.Log ("Photon: room for " + maxPlayers + " created");
		Engine.Broadcast ("OnCreatedRoom");
		Engine.Broadcast ("OnJoinedRoom");
	}

	/// <summary>
	/// A name missing from prefabs throws here and the group is ignored, whereas PUN logs an error
	/// and returns null.
	/// </summary>
	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group) {
		return Spawn (prefabName, player, position, rotation);
	}

	static GameObject Spawn (string prefabName, PhotonPlayer owner, Vector3 position, Quaternion rotation) {
		var go = Object.Instantiate (prefabs [prefabName], position, rotation);
		go.GetComponent<PhotonView> ().owner = owner;
		return go;
	}

	/// <summary>
	/// No OnDisconnectedFromPhoton is sent here, unlike PUN, which calls it after disconnecting.
	/// </summary>
	public static void Disconnect () {
		room = null;
		playerList.Clear ();
		buffered.Clear ();
		Debug.Log ("Photon: disconnected");
	}

	public static void RemoveRPCs (PhotonPlayer targetPlayer) {
		Debug.Log ("Photon: buffered RPCs of " + targetPlayer.name + " removed: " + buffered.RemoveAll (p => p == targetPlayer));
	}

	// the host's side: another player joins with his car, leaves, or his RPC arrives on his car
	public static GameObject Join (string name, string prefabName) {
		if (room == null || !room.open) {
			Debug.Log ("Photon: " + name + " can't join, the room is closed");
			return null;
		}
		var p = new PhotonPlayer (name);
		playerList.Add (p);
		room.playerCount++;
		Engine.Broadcast ("OnPhotonPlayerConnected", p);
		return Spawn (prefabName, p, Vector3.zero, Quaternion.identity);
	}

	public static void Leave (string name) {
		var p = playerList.First (x => x.name == name && x != player);
		playerList.Remove (p);
		room.playerCount--;
		Engine.Broadcast ("OnPhotonPlayerDisconnected", p);
	}

	public static void Receive (string name, string methodName, bool isBuffered, params object[] parameters) {
		var view = Engine.objects.SelectMany (g => g.GetComponents<PhotonView> ()).First (v => v.owner != null && v.owner.name == name && v.owner != player);
		if (isBuffered) buffered.Add (view.owner);
		view.Run (methodName, view.owner, parameters);
	}
}
