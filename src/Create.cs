/*
 * Takes a screenshot when the scene object named "Button" is clicked. TestButton hides the UI
 * panel and starts SaveFile. SaveFile waits for the frame to finish, encodes the screen as a JPG
 * and writes it to a DCIM/Camera folder built from the persistent data path. It then calls
 * MediaScanner on the Android activity. A write failure shows the UI again, while messgae shows
 * the UI plus the save notice, which HideSaveObj hides two seconds later. Escape quits the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
public class Create : MonoBehaviour {

	public GameObject UiObj;
	GameObject saveObj;

	string filename;
	GameObject btnObj;
	// Use this for initialization
	void Start () {
		btnObj = GameObject.Find("Button");
		if (btnObj)
		{
			Button btn = btnObj.GetComponent<Button>();
			// The delegate passes the found button object, so the log names it.
			btn.onClick.AddListener(delegate() {
				TestButton(btnObj);			
			});
		}
		saveObj = GameObject.Find("SaveText");
		if (saveObj) {
			saveObj.SetActive (false);
		}



	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();
		}
	
	}

	void TestButton(GameObject go)
	{
		Debug.Log("你点击了" + go.name);
		if (saveObj) {
			saveObj.SetActive (false);
		}
		// The panel is hidden before the coroutine so the end-of-frame capture leaves it out.
		HideUi ();
		StartCoroutine(SaveFile());
	}

	void ShowSaveObj()
	{
		ShowUi ();
		if (saveObj) {
			saveObj.SetActive (true);
			Invoke ("HideSaveObj", 2);
		}
	}

	void HideSaveObj()
	{
		saveObj.SetActive (false);
	}

	void ShowUi()
	{
		if (UiObj) {
			UiObj.SetActive (true);
		}
	}

	void HideUi()
	{
		if (UiObj) {
			UiObj.SetActive (false);
		}
	}

	IEnumerator SaveFile()
	{
		// ReadPixels reads the rendered frame, so capture waits until rendering is done.
		yield return new WaitForEndOfFrame();
		// Zero-padded fields give names like IMG_YYYYMMDD_HHMMSS.jpg, with a month of 3 written as
		// 03.
		string file = String.Format("/IMG_{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}.jpg",
			DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
		string path = Application.persistentDataPath; // 这里要注意的是 Application.dataPath ： 转到真机上的时候无法读取
		int pos = path.IndexOf("Android");
		// Everything before "Android" is kept, so /storage/emulated/0/Android/data/app/files
		// becomes /storage/emulated/0/.
		string dcim = path.Substring (0, pos);
		filename = dcim + "DCIM/Camera" + file;
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		byte[] bytes = screenShot.EncodeToJPG();
		// The JPG bytes are already taken, so Compress and Apply do not change the saved file.
		screenShot.Compress (true);
		screenShot.Apply ();
		Destroy (screenShot);
		try {
			File.WriteAllBytes(filename, bytes);
			//刷新图库

			Debug.Log(string.Format("截屏了一张图片: {0}", filename));
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");   
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if (jo != null) {
				jo.Call ("MediaScanner", filename);
			}
		} catch (Exception e) {
			Debug.LogError (e);
			// Without a successful save nothing else restores the hidden panel.
			ShowUi ();
		}

	}

	private void messgae(string str)
	{
		Debug.Log ("from android:" + str);
		ShowSaveObj ();
	}


}
