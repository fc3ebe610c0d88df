/*
 * Hooks UIEventListener click handlers onto the buttons and shows or hides the past-programs
 * panel. URL buttons look up the Url field of the matching entry in LoadData's parsed JSON. That
 * URL goes to the Android activity's openUrl method. LoadData must have finished loading before a
 * URL button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;


public class PastProgramsEvent : MonoBehaviour {

    public GameObject[] btn_URL;
    public GameObject btn_PastProgram;
    public GameObject ui_PastProgram;
    public GameObject btn_PastBack;

    LoadData loadData;

    void Start () {
		for (int i = 0; i < btn_URL.Length; i++)
        {
            UIEventListener.Get(btn_URL[i]).onClick = URL_Event;
        }
        UIEventListener.Get(btn_PastProgram).onClick = ShowPastPrograms;
        UIEventListener.Get(btn_PastBack).onClick = BackMainInterface;
        // Takes the LoadData instance found in the scene. SetUrl reads its jsonData.
        loadData = FindObjectOfType<LoadData>();
    }
    /// <summary>
    /// 播放URL地址
    /// </summary>
    /// <param name="button"></param>
    public void URL_Event(GameObject button)
    {
        // A button's position in btn_URL is used as the JSON entry index, so the array order must
        // match the entry order in video.txt.
        for (int i = 0; i < btn_URL.Length; i++)
        {
            if (button == btn_URL[i])
            {
                SetUrl(i);
            }
        }
    }
    /// <summary>
    /// 显示往期节目
    /// </summary>
    /// <param name="button"></param>
    public void ShowPastPrograms(GameObject button)
    {
        XgControlTools.SetActive(ui_PastProgram, true);
    }
    public void BackMainInterface(GameObject button)
    {
        XgControlTools.SetActive(ui_PastProgram, false);
    }

    public void SetUrl(int index)
    {
        OpenUrlU3d(loadData.jsonData[index]["Url"]);
    }

    private void OpenUrlU3d(string url)
    {//the code for calling android.firstActivity.openUrl(url) from Unity3d 
        try
        {
            // UnityPlayer.currentActivity is the running Android activity, which must define
            // openUrl. Any exception from these Java calls is caught and logged rather than
            // thrown.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                Debug.Log("!!openUrl!!");
                jo.Call("openUrl", url);
            }
            else
            {
                Debug.Log("!!no AndroidJavaObject!!");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

}
