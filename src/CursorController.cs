/*
 * Sets the system cursor to one of cursorTextures by index.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    public Texture2D[] cursorTextures;

    public void SetCursorImage(int index)
    {
        Cursor.SetCursor(cursorTextures[index], Vector2.zero, CursorMode.Auto);
    }
}
