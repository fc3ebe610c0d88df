/*
 * Shows and hides an image target's content as tracking finds and loses it. ShowObjects activates
 * all descendants and points BoyObj's MoveToTarget at this target. It then hides BoyObj's
 * Player-tagged children, activates ModelObj and BoyObj, and starts the voice. HideObjects, run at
 * Start and on loss, deactivates the descendants. It then either marks a camera-fixed BoyObj's
 * target inactive, or stops the voice and hides BoyObj. Load and unload events are only logged.
 */
using UnityEngine;

namespace EasyAR
{
    public class EasyImageTargetBehaviour : ImageTargetBehaviour
    {

		public GameObject BoyObj;
		public GameObject ModelObj;
		
		protected override void Awake()
        {
            base.Awake();
            // Subscribing after base.Awake hooks these handlers to the events the base class
            // raises.
            TargetFound += OnTargetFound;
            TargetLost += OnTargetLost;
            TargetLoad += OnTargetLoad;
            TargetUnload += OnTargetUnload;
			
        }

		protected override void Start()
		{
			base.Start ();
			HideObjects (transform);
		}

		private void HideObjects(Transform trans)
		{
			// Children are handled depth-first; the root itself stays active and only reaches the
			// BoyObj handling.
			for (int i = 0; i < trans.childCount; i++) {
				HideObjects (trans.GetChild (i));
			}
			if (transform != trans) {
				trans.gameObject.SetActive (false);
				return;
			}
			if (BoyObj) {
				MoveToTarget move = (MoveToTarget)BoyObj.GetComponent (typeof(MoveToTarget));
				// A camera-fixed BoyObj stays visible; a false TargetActive makes NoFixedObj hide
				// it once it is unlocked.
				if (move && move.FixObj) {
					move.TargetActive = false;
				}
				else {
					GameObject voiceObj = GameObject.Find ("VoiceObject");
					if (voiceObj) {
						Voice voice = (Voice)voiceObj.GetComponent (typeof(Voice));
						voice.stopVoiceU3d ();
					}

					BoyObj.SetActive (false);
				}
			}
		}

		private void ShowObjects(Transform trans)
		{
			for (int i = 0; i < trans.childCount; i++) {
				ShowObjects (trans.GetChild (i));
			}
			if (transform != trans) {
				trans.gameObject.SetActive (true);
				return;
			}
			if (BoyObj) {
				MoveToTarget move = (MoveToTarget)BoyObj.GetComponent (typeof(MoveToTarget));
				if (move) {
					if (move.FixObj) {
						move.TargetActive = true;
					}
					// SetImageTarget picks the camera or this target to follow, depending on
					// FixObj.
					move.SetImageTarget (gameObject);
				}

				for(int i=0;i<BoyObj.transform.childCount;i++)
				{
					// Player-tagged children are switched off every time the target is found.
					if (BoyObj.transform.GetChild (i).gameObject.tag == "Player") {
						BoyObj.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
				ModelObj.SetActive (true);
				BoyObj.SetActive(true);
			}
			// This runs whether or not BoyObj is set.
			GameObject VoiceObj = GameObject.Find ("VoiceObject");
			Voice voiceSound = (Voice)VoiceObj.GetComponent (typeof(Voice));
			voiceSound.startVoiceU3d ();

		}

        private void OnTargetFound(ImageTargetBaseBehaviour behaviour)
        {
           ShowObjects (transform);

            Debug.Log("Found: " + Target.Id);
        }

        private void OnTargetLost(ImageTargetBaseBehaviour behaviour)
        {
			HideObjects (transform);
            Debug.Log("Lost: " + Target.Id);
        }

        private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Load target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
        }

        private void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Unload target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
        }
    }
}
