/*
 * Moves the local player, or the object tagged myRobot when StaticSwitches.LinkedToRobot is set,
 * through a CharacterController with walking, flying and swimming. Update applies vertical speed
 * and gravity through the controller and records grounded from the collision flags. FixedUpdate
 * reads keys and mouse unless enterKey is set by the chat GUI, builds moveDirection, turns the
 * body and picks an animation on SimpleMove06_Anims. Holding the rise key long enough switches
 * gravity off; touching ground switches it back on. Both loops share moveDirection, grounded,
 * gravity and the gravity flags.
 */
using UnityEngine;
using System.Collections;

public class MAv_UniversalMove_01 : MonoBehaviour {
	
	public enum Axes { MouseXandY = 0, MouseX = 1, MouseY = 2}
	/// <summary>
	/// Private and only assigned here, so the MouseXandY branch in FixedUpdate is the one that
	/// runs.
	/// </summary>
	private Axes Axis = Axes.MouseXandY;
	
	
	private float rotationX = 0F;
	private float rotationY = 0F;
	private float rotationZ = 0F;

	private float currentRotX = 0f;
	private float currentRotZ = 0f;
	public float sensitivityX = 5F;
	public float sensitivityY = 5F;
	public float sensitivityZ = 5F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -80F;
	public float maximumY = 80F;
	
	public float minimumZ = -60F;
	public float maximumZ = 60F;
	
	
	public float speed = 100.0f;
	public float robotSpeed = 60.0f;
	private Vector3 moveDirection = Vector3.zero;	
	public float rotateSpeed = 5.0f;
	
	public float verticMagnitude = 10.0f;
	
	public float rotationDampening = 3f;
	
	public float smoothX = 0.5f;
	public float smoothZ = 1.0f;
	
	public float gravity;
	public bool gravityField=true;
	/// <summary>
	/// Seconds of continuously holding space or joystick button 0 before GravityOff is called.
	/// </summary>
	public float TimeToGraviteZero =0.5f;
	private bool gravityDispo=true;
	/// <summary>
	/// While true, FixedUpdate skips all keyboard and mouse handling; the chat GUI sets it while a
	/// message is being typed.
	/// </summary>
	public bool enterKey;
	public bool externalAnims;
	private bool mouvement;
	private float chrono;
	/// <summary>
	/// Gravity saved by GravityOff and restored by GravityOn.
	/// </summary>
	private float gravityBefore;
	
	public bool grounded;
	private float moveSpeed;
	public float verticalSpeed;
	private float horizontalSpeed;
	public bool makingWayByArrows=false;
	public bool makingWayByMouse=false;
	private bool amISat=false;
	private Quaternion camRotation = Quaternion.identity;
	private Quaternion playRotation = Quaternion.identity;
	private bool avatarTypeDone = false;
	
	private CharacterController controller;
	private SimpleMove06_Anims anims;
	private GameObject controlableVessel;
	
	private GameObject controlableRobot;
	private Transform body;
	public bool drivingVessel;
	public bool drivingShuttle;
	public bool drivingVehicle;
	public bool drivingRobot;
	public bool humanoid = true;
	
	
	
	private GameObject waterVolume;
	private BoxCollider swimCollider;
	public float swimColl_Y= -0.0151f;
	
	
	void Awake(){
	}
	
	void Start () {
		InitComponents();
	}
	
	/// <summary>
	/// Public so it can be rerun. Three cases: not linked gives this object's controller and
	/// transform; linked with a robot found drives the robot's controller and transform and
	/// replaces speed with robotSpeed (100 becomes 60 by default); linked without a robot falls
	/// back to this transform and keeps the controller found first.
	/// </summary>
	public void InitComponents(){
		controller = GetComponent<CharacterController>();
		
		controlableVessel = GameObject.FindGameObjectWithTag("Vessel");      
		
		controlableRobot = GameObject.FindGameObjectWithTag("myRobot");
		if(!StaticSwitches.LinkedToRobot){
			controller = GetComponent<CharacterController>();
			body = transform;
		}else if(controlableRobot!=null){
			humanoid = true;  
			drivingRobot = true;  
			speed=robotSpeed;
			
			controller = controlableRobot.GetComponent<CharacterController>();
			body = controlableRobot.transform;
		}else{
			body = transform;
			Debug.Log("je n'ai pas trouve le controlableRobot, et body = "+body);
		}
		
		// Every initialisation restarts in walking mode, out of the water.
		StaticSwitches.walking = true;
		StaticSwitches.swimming = false;
	}
	
	
	void Update(){
		// Retried each frame until CheckPlayerType has seen at least one child.
		if(!avatarTypeDone){
			CheckPlayerType();
		}
		if(StaticSwitches.LinkedToRobot){
			humanoid=true;
		}
		
		// Recomputed every frame: driving a vessel means the shuttle flag is set or the
		// Vessel-tagged object sits below this transform.
		if(drivingShuttle || (controlableVessel!=null && controlableVessel.transform.IsChildOf(transform))){
			drivingVessel=true;
		}else{
			drivingVessel=false;
		}
		
		Vector3 moveVector = moveDirection* moveSpeed + new Vector3(0, verticalSpeed, 0);
		moveVector *= Time.deltaTime;
		
		if (gravityField){
			CollisionFlags flags = controller.Move(moveVector);
			// grounded comes from the Below flag of this Move, not from controller.isGrounded.
			grounded = (flags & CollisionFlags.Below) != 0;
			
			if (grounded){
				StaticSwitches.swimming=false;
				if(!gravityDispo){
					GravityOn();
				}
				
				// Reset, then reduced by one step of gravity, so it never builds up while
				// grounded: gravity 20 and deltaTime 0.02 leave -0.4, enough to keep ground
				// contact next frame.
				verticalSpeed = 0.0f;
			}
			verticalSpeed -= gravity * Time.deltaTime;
		}
		
	}
	
	IEnumerator JustWait(float waitTime){
		yield return new WaitForSeconds(waitTime);
	}
	
	
	void CheckPlayerType(){
		foreach (Transform child in transform) {
			if(child.tag== "localAvatar"){
				humanoid=true;
			}else humanoid = false;  
			avatarTypeDone = true;
		}
	}
	
	void FixedUpdate (){		
		
		
		// Yaw and roll are read back from the body each physics step, so mouse input adds to the
		// current orientation.
		currentRotX=body.rotation.eulerAngles.y;
		currentRotZ=body.rotation.eulerAngles.z;
		
		
		// Right button alone eases the body's yaw toward the camera's yaw at rotationDampening per
		// second.
		if(Input.GetMouseButton(1)){
			camRotation = Quaternion.Euler(0.0f, Camera.main.transform.eulerAngles.y, 0.0f);
			playRotation = Quaternion.Lerp(body.rotation, camRotation, Time.deltaTime*rotationDampening);
			body.rotation = playRotation;
		}	
		
		
		if (!enterKey){
			
			// Sits only when grounded, not already sitting and right shift is up; the same x key
			// also drives moveDirection.y down further on.
			if (grounded && !amISat && Input.GetKeyDown("x") && !Input.GetKey("right shift")){
				externalAnims = false;
				StartLotus();
				amISat=true;
			}
			
			
			if(Input.GetMouseButton(0) && Input.GetMouseButton(1)){
				
				if (Axis == Axes.MouseXandY){
					currentRotX += Input.GetAxis("Mouse X") * sensitivityX;
					rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
					currentRotZ += Input.GetAxis("Mouse X") * -sensitivityZ;
					
					// Wraps and clamps rotationX, rotationY and rotationZ, not currentRotX or
					// currentRotZ.
					Adjust360andClamp();
					
					
					KeyLookAround();
					
					if (!grounded){
						KeyLookUp();
					}
					if (!grounded){
						KeyLookRoll();      
					}
					
					camRotation = Quaternion.Euler(0.0f, Camera.main.transform.eulerAngles.y, 0.0f);
					playRotation = Quaternion.Lerp(body.transform.rotation, camRotation, Time.deltaTime*rotationDampening);
					body.transform.rotation = playRotation;
				}
				
			}else{
				
				
				// rotationX and rotationZ stay 0, so these two lerps give 0 and change nothing;
				// rotationY becomes rotationY times t, where t is deltaTime*sensitivityY: 10 with
				// t = 0.1 gives 1.
				currentRotX -= Mathf.Lerp(rotationX, 0, Time.deltaTime*sensitivityX);
				rotationY -= Mathf.Lerp(rotationY, 0, Time.deltaTime*sensitivityY);
				currentRotZ -= Mathf.Lerp(rotationZ, 0, Time.deltaTime*sensitivityZ);
			}
			
			
			// joystick avancer/reculer
			moveDirection = new Vector3(0, 0, Input.GetAxis("Vertical"));
			// Forward/back input turned into world space along the body's facing, then scaled to
			// units per second.
			moveDirection = body.TransformDirection(moveDirection);
			moveDirection *= speed;
			
			
			// A 0.1 dead zone; moving by the axis also stands a sitting avatar up.
			if (Mathf.Abs( Input.GetAxis("Vertical") ) > 0.1 ){	
				makingWayByArrows = true;
				makingWayByMouse = false;
				if(amISat){
					StartIdle();
					externalAnims=false;
					amISat = false;
				}
			}
			
			else{
				makingWayByArrows = false;
			}
			
			
			// here is the universal move section on mouse click - and travel ahead in the direction the avatar is looking at.
			if(Input.GetMouseButton(0) && Input.GetMouseButton(1)){
				amISat=false;
				
				// universal move ahead on mouse button ( of a mouse with two buttons )
				Vector3 movement = new Vector3(0, 0, 1);
				movement = body.TransformDirection(movement);
				movement *= speed;
				// An extra forward move on top of the moveDirection move at the end of this step.
				controller.Move(movement * Time.deltaTime);
				makingWayByArrows = false;
				makingWayByMouse = true;
			}
			
			else{
				makingWayByMouse = false;
			}
			
			
			
			// top athair ou monter dans le ciel				
			if(Input.GetKey("space") || Input.GetKey(KeyCode.JoystickButton0)){
				amISat=false;
				moveDirection.y=verticMagnitude;
				// chrono counts how long the rise key has been held without a break.
				chrono+=Time.deltaTime;	
			}
			
			
			// plonger vers le sol
			if(Input.GetKey("x") || Input.GetKey(KeyCode.JoystickButton1)){
				// Checked after space, so holding both leaves the body descending.
				moveDirection.y=-verticMagnitude;
			}
			
			// manege on (droite et gauche auto rotation)
			body.Rotate(0, Input.GetAxis("Horizontal")*rotateSpeed, 0);
			
			// ici, on arrete la chrono pour la prise en compte de la gravité;
			if(!Input.GetKey("space") && !Input.GetKey(KeyCode.JoystickButton0)){
				// Any release resets the hold time, so only an unbroken hold reaches
				// TimeToGraviteZero.
				chrono = 0;
			}
			
		}
		
		
		
		// Animation choice is skipped while sitting or driving a vessel or shuttle.
		if(!drivingVessel && !amISat && !drivingShuttle){
			if(grounded){
				if((makingWayByArrows || makingWayByMouse) && !enterKey){
					externalAnims=false;
					// walking is set true in InitComponents, so ground movement plays Walk unless
					// something else clears it.
					if(StaticSwitches.walking){
						StartWalk();
					}
					else{
						StartRun();
					}
				}else{
					if(! externalAnims){
						StartIdle();
					}
				}
			}
			
			else{  // if is not grounded
				if((makingWayByArrows || makingWayByMouse)){
					externalAnims=false;
					if (StaticSwitches.swimming){	// if IS IN THE WATER
						waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
						// The cast gives null for a non-box collider, and the swim animation is
						// then skipped.
						swimCollider = waterVolume.GetComponent<Collider>() as BoxCollider;
						if(swimCollider!=null){
							swimCollider.center = new Vector3(0,swimColl_Y,0);
							StartSwim();
						}
					}
					else{  // if IS NOT IN THE WATER
						StartFly();
					}
				}else{
					if(!externalAnims){
						
						if (StaticSwitches.swimming){
							waterVolume = GameObject.FindGameObjectWithTag("WaterTrig");
							swimCollider = waterVolume.GetComponent<Collider>() as BoxCollider;
							if(swimCollider!=null){
								swimCollider.center = new Vector3(0,swimColl_Y,0);
								StartSwimIdle();
							}
						}	
						else{
							// Reuses the collider found while last swimming, if any.
							if(swimCollider!=null){
								swimCollider.center = new Vector3(0,swimColl_Y,0);
							}
							StartFlyIdle();
						}
					}
				}
			}
		}
		
		
		
		// ici c'est des trucs de physique pour gèrer la gestion
		// du passage ou non dans la zone de gravité
		// a - si la chrono atteint TimeToGraviteZero et que la gravité est disponible,
		// alors la gravité est coupée (gravityDispo = false)
		if(chrono>=TimeToGraviteZero && gravityDispo){
			// With defaults, 0.5 s of rise holds gravity, zeroes it and clears gravityField, so
			// Update stops calling Move.
			GravityOff();
		}
		
		// b - quand le controller touche le sol hors d'un vaisseau, le champ de gravité est réactivé
		if (controller.isGrounded && !drivingVessel){
			// Re-enabling the field lets Update's grounded branch call GravityOn and restore the
			// saved gravity.
			gravityField=true;
		}
		
		
		
		
		// The main move for this step, using input direction, speed and any rise or dive value.
		controller.Move(moveDirection * Time.deltaTime);
		if (!enterKey){
			body.Rotate(0, Input.GetAxis("Horizontal")*rotateSpeed, 0);
		}
		
		// Pitch and roll ease back toward 0 while yaw is kept: smoothX 0.5 with a 0.02 step
		// removes 1% of the pitch per step.
		float orbitX = Mathf.LerpAngle(body.eulerAngles.x, 0, Time.deltaTime*smoothX);
		float orbitZ = Mathf.LerpAngle(body.eulerAngles.z, 0, Time.deltaTime*smoothZ);
		
		body.eulerAngles = new Vector3(orbitX, body.eulerAngles.y, orbitZ);
		
		
	}
	
	
	
	
	
	void KeyLookAround (){
		Adjust360andClamp();
		// Replaces the local rotation with yaw only; KeyLookUp and KeyLookRoll then multiply pitch
		// and roll onto it.
		body.localRotation = Quaternion.AngleAxis(currentRotX, Vector3.up);
	}
	
	void KeyLookUp (){
		Adjust360andClamp();
		body.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
	}
	
	void KeyLookRoll (){
		Adjust360andClamp();
		// the roll read from the body is 0..360: bring it to -180..180, then hold it within its limits
		if(currentRotZ > 180){
			currentRotZ -= 360;
		}
		currentRotZ=Mathf.Clamp(currentRotZ, minimumZ, maximumZ);
		body.localRotation *= Quaternion.AngleAxis(currentRotZ, Vector3.forward);
	}
	
	
	
	
	void Adjust360andClamp(){
		// keep the rotation values somewhere between -360 and 360 degrees
		if(rotationX < -360){
			rotationX += 360;
		}
		
		else if(rotationX > 360){
			rotationX -= 360;
		}
		if(rotationY < -360){
			rotationY += 360;
		}
		
		else if(rotationY > 360){
			rotationY -= 360;
		}
		
		if(rotationZ < -360){
			rotationZ += 360;
		}
		
		else if(rotationZ > 360){
			rotationZ -= 360;
		}
		
		// keep each rotation between its minimum and maximum values
		rotationX=Mathf.Clamp(rotationX, minimumX, maximumX);
		rotationY=Mathf.Clamp(rotationY, minimumY, maximumY);
		rotationZ=Mathf.Clamp(rotationZ, minimumZ, maximumZ);
		
	}
	
	
	
	
	
	/// <summary>
	/// Paired with GravityOn: the saved value is what comes back on landing.
	/// </summary>
	void GravityOff(){
		gravityDispo = false;
		gravityField = false;
		gravityBefore = gravity;
		gravity = 0;
	}
	void GravityOn(){
		gravityDispo = true;
		gravity=gravityBefore;
	}
	
	
	
	void StartIdle(){
		if(humanoid){
			JustWait(0.01f);
			
			if(!drivingRobot || controlableRobot==null){
				// The animator is looked up on every call: on this object's children, or the
				// robot's children when driving a robot that exists.
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			if(anims){
				anims.Idle();
			}
		}
	}
	
	void StartWalk(){
		if(humanoid){
			JustWait(0.01f);
			
			if(!drivingRobot || controlableRobot==null){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			if(anims){
				anims.Walk();
			}
		}
	}
	
	void StartRun(){
		if(humanoid){
			JustWait(0.01f);
			// When driving a robot that is not found, anims keeps whatever it held before.
			if(!drivingRobot){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else if(controlableRobot!=null){
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			
			if(anims){
				anims.Run();
			}
		}
	}
	
	void StartFly(){
		if(humanoid){
			JustWait(0.01f);
			if(!drivingRobot || controlableRobot==null){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			
			if(anims){
				anims.Fly();
			}
		}
	}
	
	void StartFlyIdle(){
		if(humanoid){
			JustWait(0.01f);
			if(!drivingRobot){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				// Looks the robot up again by tag on each call and falls back to this object's
				// children.
				controlableRobot =GameObject.FindGameObjectWithTag("myRobot");
				if(controlableRobot!=null){
					anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
				}else{
					anims = GetComponentInChildren<SimpleMove06_Anims>();
				}
				
			}
			if(anims){
				anims.FlyIdle();
			}
		}
	}
	
	void StartSit(){
		if(humanoid){
			JustWait(0.01f);
			if(!drivingRobot || controlableRobot==null){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			
			if(anims){
				anims.Sit();
			}
		}
	}
	
	void StartLotus(){
		if(humanoid){
			JustWait(0.01f);
			
			// Always uses this object's children and a local variable, leaving anims unchanged.
			SimpleMove06_Anims lotusAnims = GetComponentInChildren<SimpleMove06_Anims>();
			if(lotusAnims){
				lotusAnims.Lotus();
			}
		}
	}
	
	void StartSwim(){
		if(humanoid){
			JustWait(0.01f);
			if(!drivingRobot || controlableRobot==null){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			
			if(anims){
				anims.Swim();
			}
		}
	}
	
	void StartSwimIdle(){
		if(humanoid){
			JustWait(0.01f);
			if(!drivingRobot || controlableRobot==null){
				anims = GetComponentInChildren<SimpleMove06_Anims>();
			}else{
				anims = controlableRobot.GetComponentInChildren<SimpleMove06_Anims>();
			}
			
			if(anims){
				anims.SwimIdle();
			}
		}
	}
}
