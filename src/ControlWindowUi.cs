/*
 * Switches a window's child button icons among default, hovered and selected sets, and records the
 * set that is showing in controlWindowState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlWindowUi : MonoBehaviour
{
    public Sprite defaultIcon;
    public List<Sprite> selectedIcons;
    public List<Sprite> hoveredIcons;
    public List<Button> buttons;

    public ControlWindowState controlWindowState;

    
    void Awake()
    {
        // Buttons are collected in child order, and that order must match the order of the icon
        // lists.
        buttons = new List<Button>(GetComponentsInChildren<Button>());
    }

    public void SetDefaultButtons()
    {
        foreach (var button in buttons)
        {
            button.image.sprite = defaultIcon;
        }
        controlWindowState = ControlWindowState.Default;
    }

    public void SetHoverButtons()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            // hoveredIcons and selectedIcons are indexed by button position, so each must hold at
            // least as many sprites as there are buttons.
            buttons[i].image.sprite = hoveredIcons[i];
        }
        controlWindowState = ControlWindowState.Hovered;
    }
    
    public void SetSelectedButtons()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            buttons[i].image.sprite = selectedIcons[i];
        }

        controlWindowState = ControlWindowState.Selected;
    }
}
