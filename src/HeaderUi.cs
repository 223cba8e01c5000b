/*
 * For windows tagged Window, saves the window settings when a title edit ends with a changed
 * value. Tutorial windows get their header controls locked down. The header can also be coloured
 * for the enabled or disabled state. Close and Minimize are hidden for special windows, while
 * portals keep Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderUi : MonoBehaviour
{
    public HeaderEntity headerEntity;
    public const string HEADER_ENABLED = "#EBEBEB";
    public const string HEADER_DISABLED = "#F7F7F7";

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    public async void Start()
    {
        if (headerEntity.controlWindow.windowEntity.CompareTag("Window"))
        {
            headerEntity.title.onEndEdit.AddListener(async input =>
            {
                // Saves only when the text differs from the stored title and workspaces have been
                // loaded; an unchanged title sends nothing.
                if (input != headerEntity.controlWindow.windowEntity.windowSettings.title && headerEntity.controlWindow.windowEntity.gameManager.initHttp.workspaces != null)
                {
                    // Settings are refreshed with the current workspace id before the save is
                    // queued.
                    headerEntity.controlWindow.windowEntity.SetWindowSettings(
                        headerEntity.controlWindow.windowEntity, "", 
                        headerEntity.controlWindow.windowEntity.gameManager.workspaceController.currentWorkspace.workspaceId, "",
                        "", "", null, "", false
                    );
    
                    await headerEntity.controlWindow.windowEntity.gameManager.persistencyManager.queueHttpController.QueueSaveRequest(
                        headerEntity.controlWindow.windowEntity, true, false, "", -1
                    );
                }
            });
        }

        // Tutorial windows are found by a name substring, not by tag.
        if (headerEntity.controlWindow.windowEntity.name.Contains("Tutorial"))
        {
            DisableControlWindowEvents(headerEntity.controlWindow.windowEntity);
        }
    }

    public void SetHeaderColor(bool isEnable)
    {
        var color = isEnable ? HEADER_ENABLED : HEADER_DISABLED;
        // The constant hex string is parsed on each call, and white is used if parsing fails.
        headerEntity.headerImage.color = ColorUtility.TryParseHtmlString(color, out var newColor) ? newColor : Color.white;
    }

    public void DisableControlWindowEvents(WindowEntity windowEntity)
    {
        // Applies to portals, action windows, portfolios, tutorial-named windows and windows with
        // an empty name.
        if (windowEntity.windowType == WindowType.Portal || windowEntity.isActionWindow || windowEntity.isPortfolio || headerEntity.controlWindow.windowEntity.name.Contains("Tutorial") || windowEntity.name == "Tutorial Window" || windowEntity.name == "")
        {
            foreach (var button in windowEntity.controlWindow.controlWindowUi.buttons)
            {
                // Buttons are matched by GameObject name against the enum names, so they must be
                // named exactly Close and Minimize.
                if (button.name == ActionButton.Close.ToString() || button.name == ActionButton.Minimize.ToString())
                {
                    button.gameObject.SetActive(false);
                }

                // Portals turn Close back on after it was hidden above, so they lose only
                // Minimize.
                if (windowEntity.windowType == WindowType.Portal)
                {
                    if (button.name == ActionButton.Close.ToString())
                    {
                        button.gameObject.SetActive(true);
                    }
                }
            }

            // The title becomes read-only for every window that matched.
            windowEntity.headerEntity.title.interactable = false;
        }
    }
}
