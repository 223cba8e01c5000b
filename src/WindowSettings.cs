namespace WindowManager
{
    /// <summary>
    /// What WindowEntity.SetWindowSettings stores of a window; the strings start empty.
    /// </summary>
    public class WindowSettings
    {
        public string portalWorkspaceId = "";
        public string workspaceId = "";
        public string appId = "";
        public string guid = "";
        public string propertyId = "";
        public float[] position = { 0, 0, 0 };
        public float[] portalWorkspacePosition = { 0, 0, 0 };
        public float[] scale = { 1, 1, 1 };
        public int[] contentResolution = { 1920, 1080 };
        public string url = "";
        public string title = "";
    }
}
