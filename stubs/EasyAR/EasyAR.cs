// Stand-in for the EasyAR SDK: its licence check, its engine, and the base behaviours that the scripts
// derive from. The licence server is not at hand, so every key is refused and nothing is built; the
// host's camera/tracker part raises the target events itself.
using System;
using UnityEngine;

namespace EasyAR
{
    public class ARBuilder
    {
        public static readonly ARBuilder Instance = new ARBuilder();

        public bool InitializeEasyAR(string key)
        {
            Debug.LogError("EasyAR: the licence key is refused");
            return false;
        }

        /// <summary>Nothing is built without an accepted key.</summary>
        public bool EasyBuild()
        {
            return false;
        }
    }

    public static class Engine
    {
        public static void Pause()
        {
            Debug.Log("EasyAR: engine paused");
        }

        public static void Resume()
        {
            Debug.Log("EasyAR: engine resumed");
        }

        public static void OnApplicationQuit()
        {
            Debug.Log("EasyAR: engine stopped");
        }
    }

    public class Target
    {
        public int Id;
        public string Name;
    }

    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        public Target Target = new Target();
        public event Action<ImageTargetBaseBehaviour> TargetFound, TargetLost;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad, TargetUnload;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        /// <summary>Called by the host's tracker when the camera sees the picture.</summary>
        public void Found()
        {
            TargetFound?.Invoke(this);
        }

        public void Lost()
        {
            TargetLost?.Invoke(this);
        }

        public void Load(ImageTrackerBaseBehaviour tracker, bool status)
        {
            TargetLoad?.Invoke(this, tracker, status);
        }

        public void Unload(ImageTrackerBaseBehaviour tracker, bool status)
        {
            TargetUnload?.Invoke(this, tracker, status);
        }
    }

    public class CameraDeviceBaseBehaviour : MonoBehaviour { }
    public class ImageTrackerBaseBehaviour : MonoBehaviour { }
    public class AugmenterBaseBehaviour : MonoBehaviour { }
    public class VideoPlayerBaseBehaviour : MonoBehaviour { }
    public class BarCodeScannerBaseBehaviour : MonoBehaviour { }
    public class RealityPlaneBaseBehaviour : MonoBehaviour { }
    public class RenderCameraBaseBehaviour : MonoBehaviour { }
}
