/*
 * Reads video.txt from StreamingAssets, parses it with SimpleJSON and fills one grid row per entry
 * with text and an image. Start launches LoadVideoJson, which stores the parsed tree in jsonData
 * and calls SetJsonData. SetJsonData then starts one LoadPicture coroutine per entry. The public
 * jsonData is also read by PastProgramsEvent to find each entry's Url, so it is null until the
 * file has loaded.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LoadData : MonoBehaviour {
    private string myPth ;
    private string mySprite_Path;
    public Transform ui_Grid;
    public GameObject btn_Prefab;
    public JSONNode jsonData;
    [HideInInspector]
    public MyData[] myDataAll;

	void Start () {
        myPth = Application.streamingAssetsPath + "/" + "video.txt";
        mySprite_Path = Application.streamingAssetsPath + "/";
        StartCoroutine(LoadVideoJson());
	}

    public void ReadJson()
    {

    }

    public void SetJsonData()
    {
        // Hides every grid child first, so only rows backed by a JSON entry end up visible.
        for (int i = 0; i < ui_Grid.childCount; i++)
        {
            ui_Grid.GetChild(i).gameObject.SetActive(false);
        }
        // Entry i fills grid child i, so ui_Grid needs at least jsonData.Count children. Child 0
        // holds the RawImage, child 1 the "Name: Date" text and child 2 the note.
        for (int i = 0; i < jsonData.Count; i++)
        {
            // The image loads in its own coroutine, so a row's text appears before its texture
            // arrives.
            StartCoroutine(LoadPicture(i));
            ui_Grid.GetChild(i).gameObject.SetActive(true);
            ui_Grid.GetChild(i).GetChild(1).GetComponent<Text>().text = (string)jsonData[i]["Name"] + ": " + (string)jsonData[i]["Date"];
            ui_Grid.GetChild(i).GetChild(2).GetComponent<Text>().text = jsonData[i]["Note"];
        }
    }
    IEnumerator LoadPicture(int index)
    {
        // The Image field is a file name relative to the StreamingAssets folder.
        WWW www = new WWW(mySprite_Path + (string)jsonData[index]["Image"]);
        yield return www;
        ui_Grid.GetChild(index).GetChild(0).GetComponent<RawImage>().texture = www.texture;
    }
    IEnumerator LoadVideoJson()
    {
        string path = Application.streamingAssetsPath + "/" + "video.txt";
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone)
        {
            Debug.Log("LoadVideoJson:" + www.text);
            // Entries are read by integer position, so the file's top level is indexed like a
            // list.
            jsonData = JSON.Parse(www.text);
            SetJsonData();
        }
    }

    [Serializable]
    public class MyData:MonoBehaviour
    {
        public string Image { get; set; }
        public string Name { get; set; }
        public string Date { get; set; }
        public string Url { get; set; }
        public string Note { get; set; }
    }

}
