/*
 * Each frame, closes every color picker on a left mouse press that no UI element is under. It
 * needs a current mouse and EventSystem to exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class ThemesController : MonoBehaviour
{
    public GameObject[] buttons;
    public GameObject[] colorPicker;

    void Awake()
    {
    }

    private void Update()
    {
        if (Mouse.current.leftButton.wasPressedThisFrame && !EventSystem.current.IsPointerOverGameObject())
        {
            // If no UI element handled the click, close the picker
            EnableColorPicker(false);
        }
    }

    void EnableColorPicker(bool status)
    {
        // Sets every picker to the same state, so pickers cannot be opened one by one through this
        // method.
        foreach (var color in colorPicker)
        {
            color.SetActive(status);
        }
    }
}
