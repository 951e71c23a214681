/*
 * Same chat window as the plain global GUI, plus room-join handling and a mode toggle. Awake
 * subscribes to SFSEvent.onJoinRoom and reuses SmartFox.Connection or builds a new client; Start
 * selects chat mode and, after urlRightsDelay, copies StaticSwitches.levelCode. On each room join
 * it stores the room id and, one second later, counts objects tagged Screen_01 to Screen_24 to
 * build screenToolbar labels. OnGUI does nothing unless StaticSwitches.display is set; it then
 * draws the chat/web toggle, handles Enter for typing and sending, and otherwise draws the chat
 * window while chat is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartFoxClientAPI.Data;
using SmartFoxClientAPI;
using System;


[ExecuteInEditMode]


public class DB_GlobalGUI_MS: MonoBehaviour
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
	
	
	private string extensionName = "USY";
	
	
	
	public bool debug = false;
	
	private string ErrorMessage = string.Empty;
	public Rect url_Window = new Rect(10, 10, 265, 280);
	private SmartFoxClient smartFox;
	
	/// <summary>
	/// Seconds SearchLevelCode waits before reading StaticSwitches.levelCode.
	/// </summary>
	public float urlRightsDelay = 1.0f; 
	
	private int roomNr;
	private string url = "http://www.";
	
	private int urlRoom;
	
	private string screenNumber = string.Empty;
	private string urlDriver = string.Empty;
	
	private string levelCode = string.Empty;
	
	
	private string urlSenderId = string.Empty;
	private string urlSenderName =string.Empty;
	private string urlBack=string.Empty;
	
	private string urlScreenTarget=string.Empty;
	private string urlLeader=string.Empty;
	private string messageToRemote=string.Empty;
	private string hideScreenMessage=string.Empty;
	private int controlWindowId = 1;
	
	
	public bool screenCommander;
	public bool hideScreen;
	public int screenTarget = 0;
	public string[] screenToolbar;
	int scrLength;
	
	
	void SubscribeEvents()
	{
		SFSEvent.onJoinRoom += OnJoinRoom;
	}
	
	
	void UnSubscribeEvents()
	{
		SFSEvent.onJoinRoom -= OnJoinRoom;
	}
	
	/// <summary>
	/// Subscribes here, once, before any Start can join a room; OnDestroy and OnApplicationQuit remove it.
	/// </summary>
	void Awake()
	{
		SubscribeEvents();
		
		if(SmartFox.IsInitialized())
		{
			smartFox = SmartFox.Connection;	
		}
		else
		{
			try
			{
				smartFox = new SmartFoxClient(debug);
				smartFox.runInQueueMode = true;
			}
			catch(System.Exception e)
			{
				// A failed construction is kept as text in ErrorMessage and smartFox stays null.
				ErrorMessage = e.ToString();
			}
		}
		
	}
	
	void Start () 
	{
		readyToFire_01 = true;
		StartCoroutine(SearchLevelCode());
	}
	
	
	void Update()
	{

	}
	
	void LateUpdate()
	{
		
	}
	
	
	
	IEnumerator SearchLevelCode(){
		yield return new WaitForSeconds(urlRightsDelay);
		levelCode = StaticSwitches.levelCode;
	}
	
	
	void OnJoinRoom(Room room)
	{
		Debug.Log("suis dans onJoinRoom DB_GLOBAL_GUI");
		roomNr = room.GetId();
		
		// The screen scan runs one second after the join event, not inside the handler.
		StartCoroutine(HowManyActiveScreens(1.0f));
	}
	
	
	IEnumerator HowManyActiveScreens(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Debug.Log("passe par HowManyActiveScreens()");
		List<GameObject> screens = new List<GameObject>();
		GameObject screen = null; 
		for (int i = 1 ; i <= 24 ; i++){
			
			// Tags are zero-padded below 10: i = 7 looks for "Screen_07", i = 12 for "Screen_12".
			if (i < 10){
				screen = GameObject.FindGameObjectWithTag("Screen_0" + i.ToString());
			} else if (i > 9){
				screen = GameObject.FindGameObjectWithTag("Screen_" + i.ToString());
			}
			
			if (screen != null){
				screens.Add(screen);
			}
		}
		
		// Only how many tags were found counts, not which: if just Screen_03 and Screen_05 exist,
		// scrLength is 2 and the toolbar reads "1", "2".
		scrLength = screens.Count;
		Debug.Log("J'ai trouvé " + scrLength + " écran(s) dans la room " + roomNr);
		
		screenToolbar = new string[scrLength];
		for(int i = 0 ; i < scrLength; i++){
			screenToolbar[i]= (i+1).ToString();
			print(" screenToolbar["+i+"] = "+screenToolbar[i]);
		}

		Debug.Log(" screenToolbar = " + screenToolbar);
	}
	
	
	
	
	
	void OnGUI ()
	{	
		GUI.skin = skin;
		
		
		
		
		
		if(StaticSwitches.display){
			string chatInfoMessage = string.Empty;
			// readyToFire_01 is true from Start, meaning chat mode: chatOnOff true, webOnOff
			// false, and the button shows "Web ON"; each click flips the flag, and so the mode.
			if(readyToFire_01){
				chatInfoMessage += "Web\nON";
				webOnOff=false;
				chatOnOff=true;
			}
			else{
				chatInfoMessage += "Chat\nON";
				webOnOff=true;
				chatOnOff=false;
			}
			
			if(GUI.Button (new Rect(Screen.width-400,Screen.height-50,43,43),chatInfoMessage)){
				
				if(readyToFire_01){
					readyToFire_01=false;
				}
				else{
					readyToFire_01=true;
				}
			}
			
			// Enter toggles between typing and sending: the first press sets typingMessage, the
			// second sends any text and leaves typing mode. During the Enter event the window is
			// not drawn, because drawing sits in the else branch.
			if(EnterPressed() && chatOnOff){					
				
				Debug.Log("Current event detected is :" + Event.current.type);
				
				if(!typingMessage){
					typingMessage = true;
				}
				else{
					if(userMessage.Length > 0)
					{
						Debug.Log( " je suis dans GUI userMessage = " + userMessage);
						
						
						// Lines starting with "./gm " are neither shown nor sent; the rest of the
						// line is only extracted and logged.
						if(userMessage.StartsWith("./gm ")){                         //test sur le début de userMessage 
							Debug.Log("heello les potes c'est une commande GM qui suit");
							
							
							string commandGM = userMessage.Replace("./gm ",string.Empty);
							Debug.Log("la commande extraite est : " + commandGM);
							
							
						}else {
							AddMyChatMessage (userMessage);
						}
						
						
						// Cleared only when there was text; an empty second Enter just leaves
						// typing mode.
						userMessage = string.Empty;
					}
					
					typingMessage = false;
				}
				
				// Marks the Enter event as used so the text field does not also receive it.
				Event.current.Use();
			}
			
			else{
				
				if(chatOnOff){	
					
					// The returned rect is stored back so a drag done by GUI.DragWindow persists
					// to the next frame.
					chatWindow = GUI.Window(0, chatWindow, ShowChatWindow, "Chat");
					
				}
				
			}
			
			
		}
	}
	
	
	
	private bool EnterPressed ()
	{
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
		
		// ControlMove runs on every OnGUI event the window handles, so the movement lock always
		// matches typingMessage.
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
		SmartFoxClient client = NetworkController.GetClient();
		string name = client.myUserName;
		
		AddChatMessage (name + ": " + message);
		
		SendChatMessage (message);
	}
	
	
	
	private void AddChatMessage (string message)
	{
		messages.Add (message);
		
		scrollPosition.y = 1e10f;
	}
	
	
	
	private void SendChatMessage (string message)
	{
		SmartFoxClient client = NetworkController.GetClient();
		client.SendPublicMessage (message);
	}
	
	
	
	void ControlMove(bool inv){
		GameObject controlableP = GameObject.FindGameObjectWithTag("Player");
		// With no object tagged Player the movement lock is skipped.
		if(controlableP != null){
			MAv_UniversalMove_01 moveScript = controlableP.GetComponent<MAv_UniversalMove_01>();
			moveScript.enterKey=!inv;
		}
	}
	
	
	
	void OnDestroy()
	{
		// Removes the handler from the static event so it is not called after this component is
		// destroyed.
		UnSubscribeEvents();
	}
	
	void OnApplicationQuit()
	{
		UnSubscribeEvents();
	}
}
