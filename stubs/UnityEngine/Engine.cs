// Stand-in for the Unity engine's services that the scripts call: time, input set by the host, camera,
// raycasts, animation, audio, resources, logging, application paths, screen, WWW and textures.
// No rendering: the screen is blank, an animation or clip "plays" for a fixed stand-in length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s in this stub, whereas Unity measures each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Ended }
    public enum AudioRolloffMode { Linear }
    public enum TextureFormat { RGB24 }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>What the user does in this frame; the host sets it, the frame loop clears it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can be down, and only as the host set it for this frame.
            return button == 0 && mouseDown;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        float Focal { get { return Screen.height / 2f / MathF.Tan(fieldOfView * MathF.PI / 360); } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            N.Vector3 direction = new N.Vector3((point.x - Screen.width / 2f) / Focal, (point.y - Screen.height / 2f) / Focal, 1);
            return new Ray { origin = transform.position, direction = N.Vector3.Normalize(N.Vector3.Transform(direction, transform.rotation)) };
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            N.Vector3 d = N.Vector3.Transform((N.Vector3)point - transform.position, N.Quaternion.Inverse(transform.rotation));
            return new Vector3(Screen.width / 2f + d.X / d.Z * Focal, Screen.height / 2f + d.Y / d.Z * Focal, d.Z);
        }
    }

    /// <summary>A character's hit area: a ball of half a unit round its position.</summary>
    public class Collider : Component
    {
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            var hits = from o in PlayerLoop.objects
                       where o.activeInHierarchy && o.GetComponent<Collider>()
                       let along = N.Vector3.Dot((N.Vector3)o.transform.position - ray.origin, ray.direction)
                       where along > 0 && N.Vector3.Distance((N.Vector3)ray.origin + along * (N.Vector3)ray.direction, o.transform.position) < 0.5f
                       orderby along
                       select o.transform;
            hit = new RaycastHit { transform = hits.FirstOrDefault() };
            return hit.transform != null;
        }
    }

    public class Animation : Component
    {
        /// <summary>
        /// Every animation lasts one second in this stub; Unity uses the clip's own length.
        /// </summary>
        const float ClipLength = 1;
        string clip;
        float end;

        public bool isPlaying { get { return Time.time < end; } }

        /// <summary>Stand-in only: the name of the clip playing, or null.</summary>
        public string playing { get { return isPlaying ? clip : null; } }

        public void Play(string animation)
        {
            clip = animation;
            end = Time.time + ClipLength;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Two seconds unless set; in Unity the length comes from the audio data and is read-only.
        /// </summary>
        public float length = 2;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float minDistance, maxDistance;
        public AudioRolloffMode rolloffMode;
        float end;

        public bool isPlaying { get { return Time.time < end; } }

        public void Play()
        {
            end = Time.time + clip.length;
        }
    }

    public static class Resources
    {
        /// <summary>Finds the file under Resources by its path without extension; only clips are loaded.</summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found && type == typeof(AudioClip) ? new AudioClip { name = path } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>src/ plays the part of the Assets folder; found above the running program.</summary>
        public static readonly string dataPath = FindAssets(AppContext.BaseDirectory);

        /// <summary>The app's folder on a device storage of this run's own, laid out as on a phone.</summary>
        public static readonly string persistentDataPath = Path.Combine(Path.GetTempPath(), "device-" + Environment.ProcessId, "Android/data/app/files");

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static event Action quitting;

        /// <summary>
        /// The process keeps running here: Quit only sends OnApplicationQuit and raises quitting at
        /// once, whereas Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            PlayerLoop.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
        }

        internal static void ResetQuitting()
        {
            quitting = null;
        }

        static string FindAssets(string folder)
        {
            return Directory.Exists(Path.Combine(folder, "src", "StreamingAssets")) ? Path.Combine(folder, "src") : FindAssets(Path.GetDirectoryName(folder.TrimEnd('/')));
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>Reads a local file at once.</summary>
    public class WWW
    {
        readonly byte[] bytes;

        /// <summary>
        /// Takes a local file path and reads it whole at construction, so isDone is always true;
        /// Unity's WWW fetches a URL in the background.
        /// </summary>
        public WWW(string url)
        {
            bytes = File.ReadAllBytes(url);
        }

        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                // Decoded only for its size; the returned pixels stay zero, unlike Unity, which
                // fills them from the image.
                StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlue);
                return new Texture2D(image.Width, image.Height, TextureFormat.RGB24, false);
            }
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        internal byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>The stand-in screen is blank, so the pixels read are the blank ones already held.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public byte[] EncodeToJPG()
        {
            MemoryStream jpg = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, jpg, 75);
            return jpg.ToArray();
        }

        public void Compress(bool highQuality)
        {
        }

        /// <summary>
        /// Does nothing here; in Unity Apply uploads the pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
