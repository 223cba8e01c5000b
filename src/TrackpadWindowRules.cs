/*
 * Tracks which window the trackpad acts on: SetActiveWindow stores it here and on the GameManager
 * fetched in Awake, and tags a non-null activity with its name. ResetTrackpadWindow clears both
 * and the double-tap flag.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;

public class TrackpadWindowRules : MonoBehaviour
{
    public WindowEntity activeWindow;
    public bool isDoubleTap;
    private GameManager gameManager;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    public Task SetActiveWindow(Activity activity, WindowEntity windowEntity)
    {
        activeWindow = windowEntity;
        gameManager.activeWindow = windowEntity;
        activity?.SetTag("window.name", windowEntity.name);
        return Task.CompletedTask;
    }

    public Task ResetTrackpadWindow()
    {
        activeWindow = null;
        gameManager.activeWindow = null;
        isDoubleTap = false;
        return Task.CompletedTask;
    }
}
