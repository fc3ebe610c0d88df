/*
 * Matches recognized speech text against keyword lists and plays the matching reply clip from
 * Resources. It also queues a sequence of animations on the object tagged Player. startVoiceU3d
 * asks the Android activity to listen, and results arrive through showVoice and VoiceError. isPlay
 * is shared state: it blocks new matches while a reply plays, and Update clears it and restarts
 * listening when the clip ends. allAnim and animIndex form a queue that PlayAnim advances one clip
 * at a time each frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Voice : MonoBehaviour {

    /// <summary>
    /// True while a reply clip plays. Update clears it and restarts listening once the AudioSource
    /// stops.
    /// </summary>
    private bool isPlay = false;
    private int animIndex = 0;     //the index of animation
    private string[] allAnim; //the array of all animations
    /// <summary>
    /// The slots at the same index in sendVoice, RecvVoice and Animation belong together. Only the
    /// first maxAnim slots are filled and searched.
    /// </summary>
    private string[] sendVoice = new string[10]; //the array of all exportInformation
    private string[] RecvVoice = new string[10]; //the array of all importInformation
    private string[] Animation = new string[10]; //the array of all hanwudiActions
    private string noVoice = "mp3/no";
    /// <summary>
    /// Bounds the search in showVoice and selects the last entry in TestAnim. Raising it requires
    /// filling the matching slots in all three arrays, since Split on an empty slot throws.
    /// </summary>
    private int maxAnim = 5;
    void Start () {
        // Each entry is a ';'-separated keyword list. Any keyword found inside the recognized text
        // selects that index.
        sendVoice[0] = "你好;high;哈喽;hello";
        sendVoice[1] = "你是谁";
        sendVoice[2] = "你来自哪;你从哪儿来;你从哪里来";
        sendVoice[3] = "去哪";
        sendVoice[4] = "皮影戏是什么;什么是皮影戏;啥是皮影戏;皮影戏是啥;皮影戏";
        //****************************************
        RecvVoice[0] = "mp3/hanwudi_01";
        RecvVoice[1] = "mp3/hanwudi_02";
        RecvVoice[2] = "mp3/hanwudi_03";
        RecvVoice[3] = "mp3/hanwudi_04";
        RecvVoice[4] = "mp3/hanwudi_05";
        //****************************************
        //from top to down,you can add more actions
        Animation[0] = "diantou";
        // Each entry lists clip names, separated by ';', that play one after another.
        Animation[1] = "pingshen;diantou";
        Animation[2] = "pingshen;yidong;huishou;diantou;pingshen;yidong;huishou;diantou";
        Animation[3] = "diantou;yidong;huishou;diantou";
        Animation[4] = "pingshen;diantou;huishou;paobu;diantou;pingshen;pingshen;diantou;huishou;paobu;diantou;yaotou;huishou;pingshen;diantou;pingshen";
    }

    void Update () {
        if(isPlay == true)
        {
            // Once the reply clip ends, listening restarts and isPlay is cleared so the next
            // result can match again.
            AudioSource myAudioSource = (AudioSource)this.gameObject.GetComponent("AudioSource");
            if (myAudioSource != null && !myAudioSource.isPlaying)
            {
                startVoiceU3d();
                isPlay = false;
            }
        }
        // Runs every frame regardless of isPlay, so the animation queue can keep going after the
        // audio ends.
        PlayAnim();
    }
    void setText( String tx)
    {
        // Looks the object up by name on each call. With no object named VoiceText, the text is
        // not shown.
        GameObject go = GameObject.Find("VoiceText");
        if (go)
        {
            Text tex = go.GetComponent<Text>();
            tex.text = tx;
        }
    }

    public void startVoiceU3d()
    {//the code for calling voiceRecognizer from Unity3d 
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("startVoice");
                Debug.Log("!!startVoice!!");
            }
            else
            {
                 Debug.Log("!!no AndroidJavaObject!!");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void stopVoiceU3d()
    {//the code for calling voiceRecognizer from Unity3d 
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("stopVoice");
                Debug.Log("!!stopVoice!!");
            }
            else
            {
                Debug.Log("!!no AndroidJavaObject!!");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    
    private void showVoice(string str)
    {
        setText(str);
        // While a reply is playing, new results only update the displayed text.
        if (isPlay)
        {
            return;
        }
        // The first matching phrase wins: break leaves the inner loop and isPlay ends the outer one.
        for (int i = 0; i < maxAnim && !isPlay; i++) {
            string[] tmpArys = sendVoice[i].Split(';');
            for (int j = 0; j < tmpArys.Length; j++)
            {
                // Substring match: "你好吗" contains "你好", so index 0 is chosen, mp3/hanwudi_01 plays
                // and the queue is just "diantou".
                if (str.IndexOf(tmpArys[j]) > -1)
                {
                    Play(RecvVoice[i]);
                    // The first animation starts immediately. PlayAnim starts the rest as each one
                    // finishes.
                    allAnim = Animation[i].Split(';');
                    animIndex = 0;
                    GameObject go = GameObject.FindWithTag("Player");
                    if (go)
                    {
                        go.GetComponent<Animation>().Play(allAnim[animIndex]);
                        animIndex++;
                    }
                    Debug.Log(RecvVoice[i]);
                    isPlay = true;
                    break;
                }
            }
        }
        // Unmatched text longer than three characters plays the noVoice clip. Shorter text, such
        // as a single character, falls through and listening restarts at once.
        if (!isPlay && str.Length > 3)
        {
            Play(noVoice);
            isPlay = true;
            Debug.Log("!!noVoice!! " + str.Length);
        }
        // Nothing was played, so recognition restarts here. Otherwise Update restarts it after the
        // clip.
        if (!isPlay)
        {
            startVoiceU3d();
        }
    }
    //***********************him code read sound resource begin
    public void Play(string str) {
        // The path is relative to a Resources folder and has no extension. A missing clip loads as
        // null, and PlayAudioClip then returns without playing.
        AudioClip clip = (AudioClip)Resources.Load(str, typeof(AudioClip));
        PlayAudioClip(clip);
    }

    public void PlayAudioClip(AudioClip clip) {
        if (clip == null)
        {
            return;
        }
        AudioSource myAudioSource = (AudioSource)this.gameObject.GetComponent("AudioSource");
        // The AudioSource is created on first use and reused afterwards.
        if (myAudioSource == null)
        {
            myAudioSource = this.gameObject.AddComponent<AudioSource>();//给该gameobject添加AudioSource
        }

        //设置音频参数
        myAudioSource.clip = clip;
        myAudioSource.minDistance = 1;      //最小距离
        myAudioSource.maxDistance = 50;     //最大距离
        myAudioSource.rolloffMode = AudioRolloffMode.Linear;//线性衰减(随着距离的增加逐渐减低音量)
        myAudioSource.transform.position = this.transform.position;//设置发声坐标，在给定的坐标处发声

        myAudioSource.Play();   //播放声音片段
    }
    //***********************him code read sound resource end
    private void PlayAnim()
    {
        // Returns when no sequence is queued or every clip in it has already been started.
        if (allAnim == null || animIndex >= allAnim.Length)
        {
            return;
        }

        GameObject go = GameObject.FindWithTag("Player");
        // The next clip starts only after the current one stops, keeping the sequence in order.
        if (go && !go.GetComponent<Animation>().isPlaying)
        {
            go.GetComponent<Animation>().Play(allAnim[animIndex]);
            animIndex++;
        }
    }
    //for testing begin
    public void TestAnim()
    {
        // With maxAnim 5 this picks index 4 and plays it directly, skipping speech matching;
        // isPlay is left unchanged.
        int i = maxAnim - 1;
        allAnim = Animation[i].Split(';');
        animIndex = 0;
        GameObject go = GameObject.FindWithTag("Player");
        if (go)
        {
            Play(RecvVoice[i]);
            go.GetComponent<Animation>().Play(allAnim[animIndex]);
            animIndex++;
        }
    }
    //for testing end

    public void VoiceError(string str)
    {
        Debug.Log("!!VoiceError!! " + isPlay);
        // Errors restart listening unless a reply is playing, in which case Update restarts it
        // when the clip ends.
        if (!isPlay)
        {
            startVoiceU3d();
        }
    }

}
