using UnityEngine;

/// <summary>
/// Plays the attached AudioSource each time this trigger enters a collider tagged "groundPlane";
/// needs a Rigidbody or CharacterController on one side for trigger events.
/// </summary>
[RequireComponent(typeof(AudioSource))]

public class InstantSoundTrigger : MonoBehaviour {
	
	
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	void OnTriggerEnter ( Collider other ){
		if(other.CompareTag("groundPlane")){
			Debug.Log("I play Foot-Sound");
			GetComponent<AudioSource>().Play();
			
		}
		
	}
}
