/*
 * Orbits the camera around a target. Init starts a spin around the target that ends when the yaw
 * comes back near zero. The camera may then glide to targetPos, after which mouse drags or
 * single-finger swipes rotate it, and it eases back to the stored offset once input stops. After
 * SetupForRagdoll it also follows a ragdoll at a fixed offset.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public Transform target;
	public float speed;
	private Vector3 posDiff = Vector3.zero;
	private Vector3 angleDiff = Vector3.zero;
	public bool changeZPos;
	public Vector3 targetPos;
	private bool shouldRevert;
	[HideInInspector]
	public bool startingRotation;
	private float minYPos;
	private float maxYPos;


	private bool isIndependent;
	private Transform ragdoll;
	private Vector3 rPosDiff = Vector3.zero;
	private Vector3 rAngleDiff = Vector3.zero;
	private bool shouldChangeZPos;
	public Transform targetTransform;

	/// <summary>
	/// Must run before Update does anything, since Update returns while target is null.
	/// </summary>
	public void Init(Transform t){
		target = t;
		startingRotation = true;
		SetUpDiffs();
		SetMinMaxPositions();
	}
	
	void SetUpDiffs(){
		// Local-space offsets; RevertCamera adds them back onto the target's local position and
		// angles.
		posDiff = new Vector3(transform.localPosition.x - target.localPosition.x,transform.localPosition.y - target.localPosition.y,transform.localPosition.z - target.localPosition.z);
		angleDiff = new Vector3(transform.localEulerAngles.x-target.localEulerAngles.x,transform.localEulerAngles.y-target.localEulerAngles.y,transform.localEulerAngles.z-target.localEulerAngles.z);
	}

	void Update () {
		if (target == null){
			return;
		}
		if(startingRotation){
			transform.RotateAround(target.position, Vector3.down, 2.5f);
			// The window is as wide as one 2.5-degree step, so a decreasing yaw cannot skip it:
			// for example, 3.0 becomes 0.5 and the spin stops.
			if(transform.localEulerAngles.y >= 0 && transform.localEulerAngles.y < 2.5f){
				startingRotation =false;
				// Offsets are captured again here, so reverting aims at the pose reached after the
				// spin.
				posDiff = new Vector3(transform.localPosition.x - target.localPosition.x,transform.localPosition.y - target.localPosition.y,transform.localPosition.z - target.localPosition.z);
				angleDiff = new Vector3(transform.localEulerAngles.x-target.localEulerAngles.x,transform.localEulerAngles.y-target.localEulerAngles.y,transform.localEulerAngles.z-target.localEulerAngles.z);
				SetMinMaxPositions();
				if(changeZPos){
					shouldChangeZPos = true;
				}
			}
			return;
		}
		if(shouldChangeZPos){
			transform.localPosition = Vector3.Lerp(transform.localPosition,targetPos,Time.deltaTime * 3);
			float dist = Vector3.Distance(transform.localPosition,targetPos);
			// Lerp only approaches targetPos, so the camera snaps to it within 0.1 units and
			// records new offsets.
			if(dist < 0.1f){
				transform.localPosition = targetPos;
				shouldChangeZPos = false;
				SetMinMaxPositions();
				SetUpDiffs();
			}
			return;
		}
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
			if(Input.GetMouseButton(0) && !GameController.SharedController().isUsingControls)
			{
				RotateCamera(Input.GetAxis("Mouse X"),false);
			}else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert)
			{
				RevertCamera();
			}
		}else if(!GameController.SharedController().isUsingControls && Input.touchCount == 1){
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Moved){
				// The negation and the downward axis make a rightward swipe turn the camera the
				// same way a rightward mouse drag does.
				RotateCamera(-touch.deltaPosition.x*0.1f,true);
			}
		}else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert)
		{
			RevertCamera();
		}

		if(isIndependent){
			// Placed after input handling, so the ragdoll offset overrides any rotation made this
			// frame.
			Vector3 pos = new Vector3(ragdoll.position.x + rPosDiff.x,ragdoll.position.y + rPosDiff.y,ragdoll.position.z + rPosDiff.z);
			Vector3 angle = new Vector3(ragdoll.eulerAngles.x + rAngleDiff.x, ragdoll.eulerAngles.y + rAngleDiff.y, ragdoll.eulerAngles.z + rAngleDiff.z);
			transform.position = pos;
			transform.LookAt(ragdoll.position);
		}
	}
	private void RotateCamera(float val,bool touch){
		if(GameController.SharedController().pausePanel.activeSelf){
			return;
		}
		if(!shouldRevert){
			SetMinMaxPositions();
		}
		Vector3 axis = Vector3.zero;
		Vector3 pos = target.position;

		if(touch){
			axis = Vector3.down;
		}else{
			axis = Vector3.up;
		}
		// With changeZPos set, the orbit pivots on targetTransform instead of target.
		if(changeZPos){
			pos = targetTransform.position;
		}
		transform.RotateAround(pos, axis, val * speed);
		// Marks the camera as moved, so Update eases it back once input stops.
		shouldRevert = true;
	}

	void RevertCamera(){
		// Height is kept; only X and Z return to the offset, so the 0.05 check below measures
		// horizontal distance.
		Vector3 newPos = new Vector3(target.localPosition.x + posDiff.x, transform.localPosition.y, target.localPosition.z + posDiff.z);
		transform.localPosition = Vector3.Lerp(transform.localPosition,newPos,Time.deltaTime * 3);
		
		Vector3 newAngle = new Vector3(target.localEulerAngles.x + angleDiff.x,target.localEulerAngles.y + angleDiff.y,target.localEulerAngles.z + angleDiff.z);
		transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.Euler(newAngle),Time.deltaTime * 3);		

		float dist = Vector3.Distance(transform.localPosition,newPos);
		if(dist < 0.05f){
			shouldRevert =false;
		}
	}

	void SetMinMaxPositions(){
		minYPos = transform.localPosition.y - 0.9f;
		maxYPos = transform.localPosition.y + 0.6f;
	}

	public void SetupForRagdoll(Transform trg){
		ragdoll = trg;
		rPosDiff = new Vector3(transform.position.x - trg.position.x,transform.position.y - trg.position.y,transform.position.z - trg.position.z);
		rAngleDiff = new Vector3(transform.eulerAngles.x - trg.eulerAngles.x, transform.eulerAngles.y - trg.eulerAngles.y,transform.eulerAngles.z - trg.eulerAngles.z);
		isIndependent = true;
	}
}
