/*
 * Runs a settable callback when the left pointer button is released over this object; other
 * buttons and a null callback do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerUpListener : MonoBehaviour,  IPointerUpHandler
{
    public Action OnPointerUpCallback;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            OnPointerUpCallback?.Invoke();
        }
    }
}
