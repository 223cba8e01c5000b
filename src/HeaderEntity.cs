/*
 * Holds references to a window header's title field, control window and image, and fills headerUi
 * at Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeaderEntity : MonoBehaviour
{
    public HeaderUi headerUi;
    public TMP_InputField title;
    public ControlWindow controlWindow;
    public Image headerImage;

    public void Start()
    {
        headerUi = GetComponent<HeaderUi>();
    }
}
