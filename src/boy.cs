using UnityEngine;

public class Boy : MonoBehaviour {

	/// <summary>
	/// Ten slots, but only 0 to 7 are filled in Start.
	/// </summary>
	string[] Anim = new string[10];
	// Use this for initialization
	void Start () {
		Anim [0] = "yidong";
		Anim [1] = "paobu";
		Anim [2] = "daiji";
		Anim [3] = "pingshen";
		Anim [4] = "yaotou";
		Anim [5] = "fennu";
		Anim [6] = "huishou";
		Anim [7] = "diantou";
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  
			RaycastHit hit;  
			// Needs a collider on the character; the hit is matched by name only.
			if(Physics.Raycast(ray, out hit))  
			{
				if(hit.transform.name == transform.gameObject.name)
				{
					// The int overload excludes the upper bound, so index is 0 to 7.
					int index = UnityEngine.Random.Range(0, 8);
					transform.gameObject.GetComponent<Animation>().Play(Anim[index]);
					Debug.Log("Raycast Boy:" + hit.transform.name);

				}
			}
		}

		// Falls back to Anim[2] whenever no clip is playing.
		if(!transform.gameObject.GetComponent<Animation>().isPlaying)
		{
			transform.gameObject.GetComponent<Animation>().Play(Anim[2]);
		}


	
	}
}
