using UnityEngine;

/// <summary>
/// Sits on the avatar's (or robot's) model; each state cross-fades its Animation to the clip of
/// that name.
/// </summary>
public class SimpleMove06_Anims : MonoBehaviour {
	
	public void Idle(){ Play("idle"); }
	public void Walk(){ Play("walk"); }
	public void Run(){ Play("run"); }
	public void Fly(){ Play("fly"); }
	public void FlyIdle(){ Play("flyIdle"); }
	public void Sit(){ Play("sit"); }
	public void Lotus(){ Play("lotus"); }
	public void Swim(){ Play("swim"); }
	public void SwimIdle(){ Play("swimIdle"); }
	
	void Play(string clip){
		GetComponent<Animation>().CrossFade(clip);
	}
}
