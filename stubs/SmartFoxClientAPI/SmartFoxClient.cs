// Stand-in for the SmartFox client library and its game server, with no network: the server's side
// of a call happens at once, and what it receives is written to standard output.
using System;
using SmartFoxClientAPI.Data;

namespace SmartFoxClientAPI
{
	public class SmartFoxClient
	{
		public bool runInQueueMode;
		public string myUserName;

		public SmartFoxClient(bool debug) { }

		public void Login(string userName) { myUserName = userName; }

		public void JoinRoom(int roomId)
		{
			if (SFSEvent.onJoinRoom != null) SFSEvent.onJoinRoom(new Room(roomId));
		}

		public void SendPublicMessage(string message) { Console.WriteLine("server: public message from " + myUserName + ": " + message); }
	}

	public class SFSEvent
	{
		public delegate void OnJoinRoomDelegate(Room room);

		public static OnJoinRoomDelegate onJoinRoom;
	}
}

namespace SmartFoxClientAPI.Data
{
	public class Room
	{
		int id;

		public Room(int id) { this.id = id; }

		public int GetId() { return id; }
	}
}
