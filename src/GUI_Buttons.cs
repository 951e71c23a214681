/*
 * Draws two 43-pixel toggle buttons near the bottom-right corner while StaticSwitches.display is
 * set, one for chat and one for web. Each click flips its own readyToFire flag and writes the
 * matching StaticSwitches.chatOnOff or webOnOff; Start turns both flags off. A label reads Off
 * while its flag is set, offering to turn it off, and On otherwise.
 */
using UnityEngine;

[ExecuteInEditMode]


public class GUI_Buttons: MonoBehaviour {
	
	public GUISkin skin;
	public int guiDepth = 0;
	public bool readyToFire_00;
	public bool readyToFire_01;
	
	
	
	void Start () 
	{
		readyToFire_00 = false;
		readyToFire_01 = false;
		
	}
	
	
	void OnGUI ()
	{	
		if(StaticSwitches.display){
			
			GUI.depth = guiDepth;
			GUI.skin = skin;
			string chatInfoMessage = "Chat\n";
			if(readyToFire_00){
				chatInfoMessage += "Off";
			}
			else{
				chatInfoMessage += "On";
			}
			
			string webInfoMessage = "Web\n";
			if(readyToFire_01){
				webInfoMessage += "Off";
			}
			else{
				webInfoMessage += "On";
			}
			
			
			
			if(GUI.Button (new Rect(Screen.width-450,Screen.height-50,43,43),chatInfoMessage)){
				if(readyToFire_00){
					StaticSwitches.chatOnOff=false;
					readyToFire_00=false;
				}
				else{
					StaticSwitches.chatOnOff=true;
					readyToFire_00=true;
				}
			}
			if(GUI.Button (new Rect(Screen.width-400,Screen.height-50,43,43),webInfoMessage)){
				if(readyToFire_01){
					StaticSwitches.webOnOff=false;
					readyToFire_01=false;
				}
				else{
					StaticSwitches.webOnOff=true;
					readyToFire_01=true;
				}
			}
			
		}
	}
}
