// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the app's Java
// activity on the phone: its speech recognizer, the browser and the media scanner. The host plays the
// user: Hear and Mishear are what the recognizer makes of the user's speech.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args)
        {
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)UnityPlayerActivity.current;
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }

    /// <summary>The app's activity: one recognition result per startVoice, sent back by UnitySendMessage.</summary>
    public class UnityPlayerActivity : AndroidJavaObject
    {
        public static UnityPlayerActivity current = new UnityPlayerActivity();
        public bool listening;
        public readonly List<string> openedUrls = new List<string>();

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "startVoice":
                case "stopVoice":
                    listening = methodName == "startVoice";
                    break;
                case "openUrl":
                    openedUrls.Add((string)args[0]);
                    Console.WriteLine("browser opens " + args[0]);
                    break;
                case "MediaScanner":
                    Console.WriteLine("media scanner adds " + args[0] + " to the gallery");
                    UnitySendMessage("Main Camera", "messgae", "scanned " + args[0]);
                    break;
                default:
                    base.Call(methodName, args);
                    break;
            }
        }

        public void Hear(string text)
        {
            Recognized("showVoice", text);
        }

        public void Mishear()
        {
            Recognized("VoiceError", "no match");
        }

        void Recognized(string methodName, string result)
        {
            if (listening)
            {
                listening = false;
                UnitySendMessage("VoiceObject", methodName, result);
            }
        }

        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject.Find(objectName)?.SendMessage(methodName, message);
        }
    }
}
