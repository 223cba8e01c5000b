using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PagePanelController : MonoBehaviour
{
    [System.Serializable]
    public struct VideoEntry
    {
        public string windowVideoFile;    // e.g. "PanZoom.mp4"
        public string trackpadVideoFile;  // e.g. "PanZoom-T.mp4" (could be empty)
    }
    /// <summary>
    /// Indexed by page button, so it needs at least as many entries as xyzButtons, like gifs.
    /// </summary>
    public VideoEntry[] videos;           // size equals number of xyzButtons
    public Sprite[] buttonStatus;
    public Button[] xyzButtons;
    public Image gif;
    [Tooltip("This holds the Image for trackpad video tutorial")]
    public Image trackpadImage;
    public Sprite[] gifs;
    public RawImage trackpadRawImage;
    public VideoPlayer windowVideoPlayer;
    public VideoPlayer trackpadVideoPlayer;
    [Tooltip("This holds the last pressed button index")]
    public int lastButtonIndex;
    private TutorialPanelController tutorialPanelController;

    void Awake()
    {
        tutorialPanelController = transform.parent.GetComponent<TutorialPanelController>();
        // Selects the first page on load, so xyzButtons, gifs and videos must each hold at least
        // one entry.
        SetButtonStatus(0);
    }

    public void SetButtonStatus(int buttonIndex)
    {
        for (var i = 0; i < xyzButtons.Length; i++)
        {
            xyzButtons[i].image.sprite = buttonStatus[0];
        }
        xyzButtons[buttonIndex].image.sprite = buttonStatus[1];
        gif.sprite = gifs[buttonIndex];
        // Remembered so CategoryPanelController can restore this page when the category is shown
        // again.
        lastButtonIndex = buttonIndex;
        SetVideoPlayer(buttonIndex);
    }

    public void SetVideoPlayer(int buttonIndex)
    {
        // --- LEFT CONSOLE (WINDOW) ---
        var windowFile = videos[buttonIndex].windowVideoFile;
        SetupPlayer(windowVideoPlayer, windowFile);
        StartCoroutine(PlayPrepared(windowVideoPlayer));

        // --- RIGHT CONSOLE (TRACKPAD) ---
        var trackpadFile = videos[buttonIndex].trackpadVideoFile;
        // An empty trackpad file means that page shows a static image instead of a video.
        if (!string.IsNullOrEmpty(trackpadFile))
        {
            // we have a trackpad video → show RawImage, play video
            trackpadImage?.gameObject.SetActive(false);
            trackpadRawImage?.gameObject.SetActive(true);

            SetupPlayer(trackpadVideoPlayer, trackpadFile);
            // Set again each time, since a page without a trackpad video clears it.
            trackpadVideoPlayer.targetTexture = trackpadRawImage?.texture as RenderTexture;
            StartCoroutine(PlayPrepared(trackpadVideoPlayer));
        }
        else
        {
            // no trackpad video → stop & clear, hide RawImage, show static Image
            trackpadVideoPlayer.Stop();
            // Clearing the target texture stops the last frame from staying visible.
            trackpadVideoPlayer.targetTexture = null;

            // Only swaps visibility when a static image is assigned.
            if (trackpadImage != null)
            {
                trackpadImage.gameObject.SetActive(true);
                trackpadRawImage.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Plays only once preparation finishes; a file that never prepares leaves this coroutine
    /// waiting.
    /// </summary>
    IEnumerator PlayPrepared(VideoPlayer vp)
    {
        vp.Prepare();
        while (!vp.isPrepared)
            yield return null;
    
        // Wait one more frame so Unity binds the texture properly
        yield return null;
        vp.Play();
    }
    
    private void SetupPlayer(VideoPlayer vp, string filename)
    {
        // stop any previous playback
        vp.Stop();

        // ALWAYS use .url, never .clip:
        vp.source = VideoSource.Url;

        // RenderTexture mode
        vp.renderMode = VideoRenderMode.RenderTexture;
        vp.audioOutputMode = VideoAudioOutputMode.None;

        // build the file path
        vp.url = Path.Combine(Application.streamingAssetsPath, filename);
    }
}
