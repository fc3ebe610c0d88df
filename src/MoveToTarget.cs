/*
 * Eases this object toward _nowTarget every frame. The target is the image target, or the main
 * camera with an offset when FixObj is set. Rotation eases faster the further off it is, and is
 * left alone while the target is nearly level. SetImageTarget, FixedObj and NoFixedObj choose the
 * target and swap the lock and unlock buttons. Update relies on one of them having set _nowTarget
 * first.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour {
	public GameObject _imageTarget;
	/// <summary>
	/// Cleared when the image target is lost while fixed; NoFixedObj then hides this object.
	/// </summary>
	public bool TargetActive = true;
	GameObject _nowTarget;
	public GameObject _LockBtn;
	public GameObject _NoLockBtn;
	public bool FixObj = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (FixObj) {
			Vector3 temp = _nowTarget.transform.position;
			// In camera mode the object sits 2 units below and 0.2 or 0.7 back along z, depending
			// on the target name.
			temp.y -= 2;
			if (_imageTarget.name == "ImageTarget (1)") {
				temp.z -= 0.2f;
			} else {
				temp.z -= 0.7f;
			}
			// At 60 fps the factor is 8/60, about 0.13, so each frame covers about 13% of the
			// remaining gap.
			this.transform.position = Vector3.Lerp( this.transform.position, temp, Time.deltaTime * 8);
		}
		else{
			this.transform.position = Vector3.Lerp( this.transform.position, _nowTarget.transform.position, Time.deltaTime * 8);
		}

		//慢慢转向目标  
		float rotateX = Mathf.Abs (this.transform.rotation.eulerAngles.x -_nowTarget.transform.rotation.eulerAngles.x);
		float rotateY = Mathf.Abs (this.transform.rotation.eulerAngles.y -_nowTarget.transform.rotation.eulerAngles.y);
		float rotateZ = Mathf.Abs (this.transform.rotation.eulerAngles.z -_nowTarget.transform.rotation.eulerAngles.z);

		// eulerAngles lie in 0 to 360, so the signed angle is compared: a tilt of -2 (358) counts
		// like +2.
		if (Mathf.Abs (Mathf.DeltaAngle (0, _nowTarget.transform.rotation.eulerAngles.x)) < 8) {
			// A target within 8 degrees of level on x and 13 on z leaves the rotation untouched
			// this frame.
			if (Mathf.Abs (Mathf.DeltaAngle (0, _nowTarget.transform.rotation.eulerAngles.z)) < 13) {
				return;
			}
		}
		// Raw differences do not wrap, so 359 against 1 counts as 358 and takes the fastest
		// branch.
		if (rotateX > 3 || rotateY > 3 || rotateZ > 3) {
				this.transform.rotation = Quaternion.Lerp (this.transform.rotation, _nowTarget.transform.rotation, Time.deltaTime*10);
		} else if (rotateX > 1 || rotateY > 1 || rotateZ > 1) {
				this.transform.rotation = Quaternion.Slerp (this.transform.rotation, _nowTarget.transform.rotation, Time.deltaTime*3);
		} else {
				this.transform.rotation = Quaternion.Lerp (this.transform.rotation, _nowTarget.transform.rotation, Time.deltaTime*2);
		}
		if (_imageTarget.name == "ImageTarget (1)" && FixObj) {
			// This overrides the eased rotation with an upright one for that target while fixed.
			this.transform.rotation = Quaternion.Euler(new Vector3 (0, 0, 0));
		}

	}

	public void SetImageTarget(GameObject obj)
	{
		_imageTarget = obj;
		if (FixObj) {
			FixedObj ();
		} else {
			NoFixedObj ();		
		}
	}

	public void FixedObj()
	{
		// Following the camera keeps the object in view whatever the tracker does.
		_nowTarget = Camera.main.gameObject;
		FixObj = true;
		_LockBtn.SetActive (false);
		_NoLockBtn.SetActive (true);
	}

	public void NoFixedObj()
	{
		_nowTarget = _imageTarget;
		FixObj = false;
		_LockBtn.SetActive (true);
		_NoLockBtn.SetActive (false);
		// A target lost while locked hides the object, with its voice, as soon as it is unlocked.
		if (!TargetActive) {
			GameObject VoiceObj = GameObject.Find ("VoiceObject");
			if (VoiceObj) {
				Voice voice = (Voice)VoiceObj.GetComponent (typeof(Voice));
				voice.stopVoiceU3d ();
			}

			gameObject.SetActive (false);
		}
	}

	void LateUpdate(){
	}
}
