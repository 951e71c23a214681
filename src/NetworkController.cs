using UnityEngine;
using SmartFoxClientAPI;

/// <summary>
/// Connects the scene to the server: logs in as userName when no client exists yet, then joins
/// the room roomId, which raises onJoinRoom for the other scripts.
/// </summary>
public class NetworkController : MonoBehaviour {
	
	public string userName = string.Empty;
	public int roomId = 1;
	
	public static SmartFoxClient GetClient(){
		return SmartFox.Connection;
	}
	
	void Awake(){
		if(!SmartFox.IsInitialized()){
			SmartFox.Connection = new SmartFoxClient(false);
			SmartFox.Connection.Login(userName);
		}
	}
	
	void Start(){
		SmartFox.Connection.JoinRoom(roomId);
	}
}
