using UnityEngine;
using UnityEngine.UI;

public static class UIVisibilityUtility
{
    /// <summary>
    /// Returns true when any corner lies in the viewport and in front of the camera. A rect larger
    /// than the view with all corners outside returns false.
    /// </summary>
    public static bool IsVisibleToCamera(RectTransform rect, Camera cam)
    {
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);

        // Check each corner
        foreach (var corner in corners)
        {
            Vector3 viewportPos = cam.WorldToViewportPoint(corner);
            if (viewportPos.z >= 0
                && viewportPos.x >= 0 && viewportPos.x <= 1
                && viewportPos.y >= 0 && viewportPos.y <= 1)
            {
                // If at least one corner is inside the camera's viewport,
                // consider the UI visible (some partial visibility is fine)
                return true;
            }
        }
        return false;
    }
}
