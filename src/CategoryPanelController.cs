/*
 * Highlights the chosen tutorial category button and then re-applies that category's page panel at
 * the page it last showed. The page panels come from the TutorialPanelController on the parent,
 * and they are indexed by the same button index.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class CategoryPanelController : MonoBehaviour
{
    public Sprite[] buttonStatus;
    
    public Button[] categoryButtons;
    private TutorialPanelController tutorialPanelController;

    void Awake()
    {
        tutorialPanelController = transform.parent.GetComponent<TutorialPanelController>();
    }

    public void SetButtonStatus(int buttonIndex)
    {
        for (var i = 0; i < categoryButtons.Length; i++)
        {
            // Every button is reset to buttonStatus[0] before the chosen one gets buttonStatus[1],
            // so only one button stays highlighted.
            categoryButtons[i].image.sprite = buttonStatus[0];
        }
        categoryButtons[buttonIndex].image.sprite = buttonStatus[1];
     
        PagePanelStatus(buttonIndex);
    }

    public async void PagePanelStatus(int buttonIndex)
    {
        // The 100 ms wait runs before the page panel is touched. Because the method is async void,
        // the caller returns at once.
        await Task.Delay(100);
        var pagePanelController = tutorialPanelController.pagePanelController[buttonIndex];
        pagePanelController.SetButtonStatus(pagePanelController.lastButtonIndex);
    }
}
