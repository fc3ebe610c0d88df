// Stand-in for NGUI's UIEventListener: a click on the object (the OnClick message) calls onClick.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    /// <summary>The object's listener, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener ? listener : go.AddComponent<UIEventListener>();
    }
}
