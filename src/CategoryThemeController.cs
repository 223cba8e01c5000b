/*
 * Gives a theme swatch hover and press feedback by toggling two children of its color container. A
 * picked color goes to both the skybox material and the swatch. Awake resolves those children, so
 * it must run before any pointer event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CategoryThemeController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    private Button button;
    public CategoryPicker categoryPicker;
    public Image colorContainer;
    private GameObject outline;
    private GameObject panelPressed;

    private void Awake()
    {
        // Child 0 of the container must be the outline and child 1 the pressed panel. A container
        // with fewer children throws here.
        outline = colorContainer.transform.GetChild(0).gameObject;
        panelPressed = colorContainer.transform.GetChild(1).gameObject;
        button = GetComponent<Button>();
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        outline.SetActive(true);
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        outline.SetActive(false);
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        panelPressed.SetActive(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        panelPressed.SetActive(false);
    }
    
    public void SetThemeColor(Color color)
    {
        // The property name is built from categoryPicker's string form, so a value that prints as
        // Top sets "_TopColor" on the skybox material.
        RenderSettings.skybox.SetColor($"_{categoryPicker}Color", color);
        colorContainer.color = color;
    }
}
