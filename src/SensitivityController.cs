/*
 * Binds three invert toggles and three sensitivity sliders to tuples, and queues a workspace
 * update to persist them. Toggles persist on every change. Sliders update the tuple and label on
 * each change but persist only on left pointer release. SetUiLoadedValues writes the tuples back
 * into the controls without firing listeners, so loading does not trigger a save.
 */
using System;
using Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SensitivityController : MonoBehaviour
{
    public HomebarController homebarController;
    /// <summary>
    /// Defaults until values are loaded: no inversion on any axis.
    /// </summary>
    public Tuple<bool, bool, bool> invertXYZ = new(false, false, false);
    /// <summary>
    /// Each axis starts at a sensitivity of 50.
    /// </summary>
    public Tuple<float, float, float> sensitivity = new(50f, 50f, 50f);

    public Toggle[] toggles;

    public Slider[] sensitivitySlider;
    public TextMeshProUGUI[] sensitivitySliderText;


    void Start()
    {
        SetToggleListener();
        SetSliderListener();
    }

    /// <summary>
    /// Called from the listeners without awaiting, so the update request runs in the background.
    /// </summary>
    public async void QueueUpdateWorkspace()
    {
        await homebarController.gameManager.persistencyManager.queueHttpController.QueueUpdateWorkspace(false);
    }

    public void SetInvertValue()
    {
        // The whole tuple is rebuilt from three toggles, so toggles must hold at least three
        // elements; sliders follow the same rule below.
        invertXYZ = new Tuple<bool, bool, bool>(toggles[0].isOn, toggles[1].isOn, toggles[2].isOn);
    }

    public void SetSensitivityValue()
    {
        sensitivity = new Tuple<float, float, float>(sensitivitySlider[0].value, sensitivitySlider[1].value,
            sensitivitySlider[2].value);
    }

    public void SetUiLoadedValues()
    {
        // The tuple items are copied into an array so one index loop can reach the toggles and
        // sliders.
        var _invertXYZ = new[] { invertXYZ.Item1, invertXYZ.Item2, invertXYZ.Item3 };
        for (var i = 0; i < _invertXYZ.Length; i++)
        {
            toggles[i].SetIsOnWithoutNotify(_invertXYZ[i]);
            SetToggleUi(_invertXYZ[i], i);
        }

        var _sensitivity = new[] { sensitivity.Item1, sensitivity.Item2, sensitivity.Item3 };
        for (var i = 0; i < _sensitivity.Length; i++)
        {
            sensitivitySlider[i].SetValueWithoutNotify(_sensitivity[i]);
            UpdateTextValue(_sensitivity[i], i);
        }
    }

    // Sets toggle visual state without firing listeners
    void SetToggleUi(bool value, int index)
    {
        toggles[index].graphic.enabled = value;
        // Child 0's image serves as the off-state graphic, shown when the toggle graphic is
        // hidden.
        toggles[index].transform.GetChild(0).GetComponent<Image>().enabled = !value;
    }

    // Updates the corresponding text label for a slider
    void UpdateTextValue(float value, int index)
    {
        // Uses the default float format, so 50 shows as "50".
        sensitivitySliderText[index].text = value.ToString();
    }

    // Registers callbacks for toggle changes
    void SetToggleListener()
    {
        for (var i = 0; i < toggles.Length; i++)
        {
            // A per-iteration copy, so each lambda keeps its own index instead of the final loop
            // value.
            var index = i;
            toggles[i].onValueChanged.AddListener(value =>
            {
                SetToggleUi(value, index);
                SetInvertValue();
                QueueUpdateWorkspace();
            });
            // Applies the current visual state once at registration, since the listener only fires
            // on later changes.
            SetToggleUi(toggles[i].isOn, index);
        }
    }

    // Registers change + pointer-up callbacks for sliders
    void SetSliderListener()
    {
        for (var i = 0; i < sensitivitySlider.Length; i++)
        {
            var index = i;
            sensitivitySlider[i].onValueChanged.AddListener(value =>
            {
                UpdateTextValue(value, index);
                SetSensitivityValue();
            });
            UpdateTextValue(sensitivitySlider[i].value, index);
            // Save/persist on release (not on every tiny intermediate drag change)
            sensitivitySlider[i].gameObject.AddComponent<PointerUpListener>().OnPointerUpCallback = () => { QueueUpdateWorkspace(); };
        }
    }
}
