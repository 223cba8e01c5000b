/*
 * Tracks the window the mouse is working on and mirrors it into GameManager.activeWindow.
 * SetActiveWindow tags a given activity with the window's name, and ResetMouseWindow clears both
 * references and the double-click flag. Both methods return already-completed tasks.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine;

public class MouseWindowRules : MonoBehaviour
{
    public WindowEntity activeWindow;
    public bool isDoubleClick;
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

    public Task ResetMouseWindow()
    {
        activeWindow = null;
        gameManager.activeWindow = null;
        isDoubleClick = false;
        return Task.CompletedTask;
    }
}
