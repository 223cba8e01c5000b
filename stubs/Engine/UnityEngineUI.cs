// Stand-in for Unity's UI, events, event system, input system and video player (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.InputSystem, UnityEngine.Video), for
// TextMesh Pro (TMPro), and one empty type for each namespace that a script names but uses nothing of.
// Only what the scripts and the example call; nothing is drawn or decoded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(listener => listener());
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            listeners.ForEach(listener => listener(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new();
    }

    public class Toggle : Selectable
    {
        private bool value;
        public Graphic graphic;

        public UnityEvent<bool> onValueChanged { get; } = new();

        public bool isOn
        {
            get => value;
            set
            {
                var changed = this.value != value;
                this.value = value;
                if (changed)
                {
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            this.value = value;
        }
    }

    public class Slider : Selectable
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => current;
            set
            {
                // Unity clamps to minValue and maxValue, 0 to 1 by default, and rounds for whole
                // numbers; here any value is stored and reported as given.
                var changed = current != value;
                current = value;
                if (changed)
                {
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void SetValueWithoutNotify(float value)
        {
            current = value;
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class TMP_InputField : Selectable
    {
        public string text = "";

        public UnityEvent<string> onEndEdit { get; } = new();
    }

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left
        }

        public InputButton button;
    }

    public class EventSystem
    {
        /// <summary>
        /// Unity's current follows the active EventSystem component; here it is a plain object that
        /// the host replaces, and Engine.Reset swaps in a new one.
        /// </summary>
        public static EventSystem current = new();
        /// <summary>Whether the last press went to a UI object; the host sets it.</summary>
        public bool pointerOverUi;

        public bool IsPointerOverGameObject()
        {
            return pointerOverUi;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        /// <summary>The host sets it for the frame of a press; the frame clears it.</summary>
        public bool wasPressedThisFrame;
    }

    public class Mouse
    {
        public static Mouse current = new();
        public ButtonControl leftButton = new();
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        Url
    }

    public enum VideoRenderMode
    {
        RenderTexture
    }

    public enum VideoAudioOutputMode
    {
        None
    }

    /// <summary>Keeps what it is told; Prepare is done at once, as nothing is decoded.</summary>
    public class VideoPlayer : Behaviour
    {
        public string url;
        public VideoSource source;
        public VideoRenderMode renderMode;
        public VideoAudioOutputMode audioOutputMode;
        public RenderTexture targetTexture;

        public bool isPrepared;
        public bool isPlaying;

        public void Prepare()
        {
            isPrepared = true;
        }

        public void Play()
        {
            // Unity prepares the video first when Play is called unprepared; here isPrepared stays
            // as it was.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
        }
    }
}

namespace UnityEngine.XR
{
    public class XRSettings
    {
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
