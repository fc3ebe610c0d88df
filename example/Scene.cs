// The console host doing Unity's part: it builds the scene in code, as the scene file would, runs frames,
// and turns typed commands into what the camera sees and what the user says, taps and presses.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in the constructor, then Do turns one typed line into one host action
/// plus one frame. Fields and listeners are wired before the first Frame because AddComponent
/// already runs Awake, while Start waits for that frame.
/// </summary>
public class Scene
{
    /// <summary>Where the tracker sees a picture: straight ahead of the camera, which looks down at the table.</summary>
    static readonly Vector3 PicturePose = new Vector3(0, -1.5f, -2.6f);
    /// <summary>
    /// Indexed by the N of found and lost, so N must be 0 or 1; another number throws
    /// IndexOutOfRangeException, and a missing one makes int.Parse throw FormatException.
    /// </summary>
    readonly EasyImageTargetBehaviour[] targets = new EasyImageTargetBehaviour[2];
    readonly ImageTrackerBehaviour tracker;
    bool quit;

    public Scene()
    {
        // Must come before any GameObject is built, since each constructor adds itself to
        // PlayerLoop.objects. Reset empties that list, zeroes Time.time, drops quitting handlers
        // and replaces UnityPlayerActivity.current, so the quitting subscription below has to
        // follow it.
        PlayerLoop.Reset();
        string storage = Application.persistentDataPath;
        // Cuts persistentDataPath at its Android segment to reach the device root, for example
        // TMP/device-42/Android/data/app/files gives TMP/device-42/DCIM/Camera; without that
        // segment IndexOf gives -1 and Substring throws.
        Directory.CreateDirectory(storage.Substring(0, storage.IndexOf("Android")) + "DCIM/Camera");
        Application.quitting += () => quit = true;

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera stays at the origin; pitch 30 and yaw 180 turn its view axis from +z to (0,
        // -0.5, -0.866), so PicturePose (0, -1.5, -2.6) lies on that axis about 3 units away.
        camera.transform.rotation = Quaternion.Euler(new Vector3(30, 180, 0));
        Create create = camera.AddComponent<Create>();

        GameObject ar = new GameObject("EasyAR");
        ar.AddComponent<EasyARBehaviour>();
        ar.AddComponent<CameraDeviceBehaviour>();
        tracker = ar.AddComponent<ImageTrackerBehaviour>();
        ar.AddComponent<AugmenterBehaviour>();
        ar.AddComponent<VideoPlayerBehaviour>();
        ar.AddComponent<BarCodeScannerBehaviour>();
        ar.AddComponent<RealityPlaneBehaviour>();
        ar.AddComponent<RenderCameraBehaviour>();

        GameObject boy = new GameObject("Boy");
        MoveToTarget move = boy.AddComponent<MoveToTarget>();
        GameObject voiceObject = new GameObject("VoiceObject");
        Voice voice = voiceObject.AddComponent<Voice>();
        new GameObject("VoiceText").AddComponent<Text>();

        GameObject ui = new GameObject("UI");
        create.UiObj = ui;
        Child(ui, "Button").AddComponent<Button>();
        Child(ui, "SaveText").AddComponent<Text>().text = "Saved to the gallery";
        move._LockBtn = Child(ui, "Lock");
        move._LockBtn.AddComponent<Button>().onClick.AddListener(move.FixedObj);
        move._NoLockBtn = Child(ui, "Unlock");
        move._NoLockBtn.AddComponent<Button>().onClick.AddListener(move.NoFixedObj);
        // Hidden after its Button already had Awake; while hidden, Find misses it, so unlock
        // prints that it is not on the screen.
        move._NoLockBtn.SetActive(false);
        Child(ui, "Test").AddComponent<Button>().onClick.AddListener(voice.TestAnim);
        PastProgramsEvent past = ui.AddComponent<PastProgramsEvent>();
        // These past-programme objects get no Button, so Click reaches them through the OnClick
        // message instead.
        past.btn_PastProgram = Child(ui, "Past programmes");
        past.ui_PastProgram = Child(ui, "Past programmes panel");
        GameObject grid = Child(past.ui_PastProgram, "Grid");
        // Four slots, Programme 0 to Programme 3, matching the N of url N.
        past.btn_URL = new GameObject[4];
        for (int i = 0; i < past.btn_URL.Length; i++)
        {
            past.btn_URL[i] = Child(grid, "Programme " + i);
            Child(past.btn_URL[i], "Picture").AddComponent<RawImage>();
            Child(past.btn_URL[i], "Title").AddComponent<Text>();
            Child(past.btn_URL[i], "Note").AddComponent<Text>();
        }
        past.btn_PastBack = Child(past.ui_PastProgram, "Back");
        // Hiding the panel also hides Grid, every slot and Back, since activeInHierarchy checks
        // each parent, so url and back find nothing until it is shown.
        past.ui_PastProgram.SetActive(false);
        ui.AddComponent<LoadData>().ui_Grid = grid.transform;

        // Each character is tagged Player and gets a Collider for the raycast; FindWithTag returns
        // the first active one in creation order, Character 0 while it is active.
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject model = Child(boy, "Character " + i);
            model.tag = "Player";
            model.AddComponent<Animation>();
            model.AddComponent<Boy>();
            model.AddComponent<Collider>();
            targets[i] = new GameObject(i == 0 ? "ImageTarget" : "ImageTarget (1)").AddComponent<EasyImageTargetBehaviour>();
            targets[i].BoyObj = boy;
            targets[i].ModelObj = model;
            targets[i].Target.Id = i + 1;
            targets[i].Target.Name = "picture " + i;
        }
        // This first Frame runs Start on every component after all fields are set; Load is raised
        // only afterwards, so handlers subscribed in Awake or Start receive it.
        PlayerLoop.Frame();
        foreach (EasyImageTargetBehaviour target in targets)
        {
            target.Load(tracker, true);
        }
        // Frames of 1/60 s until 0.1 s have passed, about six, before any command.
        PlayerLoop.Run(0.1f);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>Runs one command and a frame; false once the app has quit.</summary>
    public bool Do(string line)
    {
        // Splits once, so the argument keeps its spaces: say good morning gives arg good morning.
        // An empty line gives the command "" and falls through to the help text.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "found":
                // The pose is set before Found, so TargetFound handlers see the target there.
                targets[int.Parse(arg)].transform.position = PicturePose;
                targets[int.Parse(arg)].Found();
                break;
            case "lost":
                targets[int.Parse(arg)].Lost();
                break;
            case "say":
                // Delivered only while the activity is listening after a startVoice call;
                // otherwise the words are dropped.
                UnityPlayerActivity.current.Hear(arg);
                break;
            case "mishear":
                UnityPlayerActivity.current.Mishear();
                break;
            case "tap":
                Tap(arg);
                break;
            case "lock":
            case "unlock":
            case "test":
            case "back":
                // Capitalises the command into the button name: lock gives Lock, back gives Back.
                Click(char.ToUpper(words[0][0]) + words[0].Substring(1));
                break;
            case "shot":
                Click("Button");
                break;
            case "past":
                Click("Past programmes");
                break;
            case "url":
                Click("Programme " + arg);
                break;
            case "pause":
            case "resume":
                PlayerLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "wait":
                PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "quit":
                // Escape is held for this one frame, since Frame clears Input.keys; quit turns
                // true only when Application.Quit raises quitting.
                Input.keys.Add(KeyCode.Escape);
                break;
            default:
                Console.WriteLine("commands: found N, lost N, say TEXT, mishear, tap [X Y], lock, unlock, test, shot, past, back, url N, pause, resume, wait SECONDS, show, quit");
                break;
        }
        // Every line, even an unknown one, advances one frame, which also clears a tap's
        // mouseDown.
        PlayerLoop.Frame();
        if (quit)
        {
            // Runs in the frame where quit first becomes true; Do then returns false and Program
            // stops, so Unload is raised once.
            Array.ForEach(targets, target => target.Unload(tracker, true));
        }
        return !quit;
    }

    /// <summary>A tap at X Y, or, with no point given, on the character.</summary>
    static void Tap(string point)
    {
        // tap 100 200 gives [100, 200], while a bare tap gives an empty array and aims at the
        // character. Any other count of numbers also takes that path, and a non-number throws
        // FormatException.
        float[] xy = point.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        GameObject player = GameObject.FindWithTag("Player");
        if (xy.Length == 2)
        {
            Input.mousePosition = new Vector3(xy[0], xy[1], 0);
        }
        else if (player)
        {
            // A point on the camera's view axis lands at the screen centre, (360, 640).
            Input.mousePosition = Camera.main.WorldToScreenPoint(player.transform.position);
        }
        // Pressed even when neither branch set a position, so the previous mousePosition is
        // reused.
        Input.mouseDown = true;
    }

    /// <summary>A press on a button that is on the screen: a UI button, or an NGUI click.</summary>
    static void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        if (!button)
        {
            Console.WriteLine(name + " is not on the screen");
        }
        else if (button.GetComponent<Button>())
        {
            button.GetComponent<Button>().onClick.Invoke();
        }
        else
        {
            // Reaches OnClick, public or private, on every component of the object.
            button.SendMessage("OnClick");
        }
    }

    static void Show()
    {
        foreach (GameObject go in PlayerLoop.objects.Where(o => o.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            RawImage image = go.GetComponent<RawImage>();
            Console.WriteLine("  " + go.name + (text ? ": " + text.text : "")
                + (image && image.texture ? ": picture " + image.texture.width + "x" + image.texture.height : ""));
        }
        GameObject player = GameObject.FindWithTag("Player");
        if (player)
        {
            // playing is the clip name for one second after Play, otherwise null, printed as
            // nothing.
            Console.WriteLine("character " + player.name + " at " + player.transform.position + " turned " + player.transform.rotation.eulerAngles
                + ", animation " + player.GetComponent<Animation>().playing);
        }
        AudioSource audio = GameObject.Find("VoiceObject").GetComponent<AudioSource>();
        Console.WriteLine("clip " + (audio && audio.isPlaying ? audio.clip.name : "none") + ", listening " + UnityPlayerActivity.current.listening);
    }
}
