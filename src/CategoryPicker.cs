/// <summary>
/// Names the skybox colour property, _TopColor or _BottomColor.
/// </summary>
public enum CategoryPicker
{
    Top,
    Bottom
}
