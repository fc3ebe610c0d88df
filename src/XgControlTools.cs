using UnityEngine;

/// <summary>
/// Small helpers shared by the UI scripts.
/// </summary>
public static class XgControlTools
{
    /// <summary>
    /// Shows or hides an object; an unassigned object is skipped.
    /// </summary>
    public static void SetActive(GameObject go, bool active)
    {
        if (go)
        {
            go.SetActive(active);
        }
    }
}
