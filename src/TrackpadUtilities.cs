using System.Collections;
using UnityEngine;

public class TrackpadUtilities : MonoBehaviour
{
    /// <summary>
    /// Whether the native trackpad plugin should run; the plugin itself is no part of this code.
    /// </summary>
    public bool isTrackpadPluginRunning = true;

    public IEnumerator SetTrackpadPluginRunningState(bool isRunning, float delay)
    {
        yield return new WaitForSeconds(delay);
        isTrackpadPluginRunning = isRunning;
    }
}
