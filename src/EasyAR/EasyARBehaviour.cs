/*
 * Starts EasyAR once, on Awake, with the inspector Key, and forwards pause, resume and quit to
 * Engine.
 */
using UnityEngine;

namespace EasyAR
{
    public class EasyARBehaviour : MonoBehaviour
    {
        [TextArea(1, 10)]
        public string Key;

        bool initialized = false;

        protected virtual void Awake()
        {
            Initialize();
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Engine.Pause();
            }
            else
            {
                Engine.Resume();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            Engine.OnApplicationQuit();
        }

        public void Initialize()
        {
            // Later calls return at once. The flag is set before building, so a failed build is
            // not tried again.
            if (initialized)
            {
                return;
            }
            initialized = true;
            ARBuilder.Instance.InitializeEasyAR(Key);
            if (!ARBuilder.Instance.EasyBuild())
            {
                // A failed build is only logged and Awake carries on.
                Debug.LogError("fail to build AR");
            }
        }
    }
}
