/*
 * Holds the category panel and the page panels, which the category buttons index by position.
 */
using UnityEngine;

public class TutorialPanelController : MonoBehaviour
{
    public CategoryPanelController categoryPanelController;
    public PagePanelController[] pagePanelController;
}
