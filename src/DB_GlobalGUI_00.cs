/*
 * Keeps a chat log shown in a draggable IMGUI window and sends the local player's lines as public
 * messages through the client from NetworkController. ShowChatWindow lists the messages in a
 * scroll view, then follows typingMessage: while false it focuses the scroll view and lets the
 * player's MAv_UniversalMove_01 take input again, while true it focuses the text field and blocks
 * movement through ControlMove. AddMyChatMessage prefixes the user name, appends the line locally
 * and then sends only the bare text.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartFoxClientAPI.Data;
using SmartFoxClientAPI;


[ExecuteInEditMode]


public class DB_GlobalGUI_00: MonoBehaviour
{
	
	public GUISkin skin;
	public int guiDepth = 0;
	public bool readyToFire_01;
	
	private Vector2 scrollPosition;
	private bool typingMessage;
	
	public Rect chatWindow = new Rect(290,250,280,240);
	private List<string> messages = new List<string>();
	private string userMessage = string.Empty;
	
	private bool display = true;
	public bool enter;
	public bool chatOnOff;
	public bool webOnOff;
	
	
	
	
	public bool debug = false;
	
	
	void Start () 
	{
		readyToFire_01 = true;
		
	}
	
	
	
	
	
	

		
		
		
		
		
		
		
		
	private bool EnterPressed ()
	{
		// True only for a key-down event whose character is a newline, which is how IMGUI delivers
		// Enter.
		return Event.current.type == EventType.keyDown && Event.current.character == '\n';
	}
	
	
	
	
	
	private void ShowChatWindow (int id)
	{
		GUI.SetNextControlName("scroll");
		
		scrollPosition = GUILayout.BeginScrollView (scrollPosition);
		

		foreach(string message in messages)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label (message);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.Space(3);
		}
		
		GUILayout.EndScrollView();
		
		if (!typingMessage)
		{
			enter=true;
			ControlMove(enter);
			GUI.FocusControl("scroll");
		}
		
		
		GUI.SetNextControlName("text");
		
		userMessage = GUILayout.TextField (userMessage);
		
		
		
		if (typingMessage)
		{
			enter=false;
			ControlMove(enter);
			GUI.FocusControl("text");
		}
		
		
		
		GUILayout.Label ("Press Enter to type \nand again to send");
		
		
		GUI.DragWindow ();
		
		
	}	
	
	
	
	
	private void AddMyChatMessage (string message)
	{
		SmartFoxClient smartFox = NetworkController.GetClient();
		string name = smartFox.myUserName;
		
		AddChatMessage (name + ": " + message);
		
		SendChatMessage (message);
	}
	
	
	
	
	
	private void AddChatMessage (string message)
	{
		messages.Add (message);
		
		// A y far beyond any content height; the scroll view limits it to the bottom, so the
		// newest line comes into view.
		scrollPosition.y = 1e10f;
	}
	
	
	
	private void SendChatMessage (string message)
	{
		SmartFoxClient smartFox = NetworkController.GetClient();
		smartFox.SendPublicMessage (message);
	}
	
	
	
	
	
	
	
	void ControlMove(bool inv){
		GameObject controlableP = GameObject.FindGameObjectWithTag("Player");
		MAv_UniversalMove_01 moveScript = controlableP.GetComponent<MAv_UniversalMove_01>();
		// enterKey is set to the inverse of inv: passing true (not typing) clears it so movement
		// input works, passing false sets it so the mover skips keyboard and mouse.
		moveScript.enterKey=!inv;
	}
}
