// Stand-in for Unity's UI, events, event system, input system and video player (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.InputSystem, UnityEngine.Video) and for
// TextMesh Pro (TMPro). Only what the scripts and the example call; nothing is drawn or decoded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new();

        public void AddListener(UnityAction call)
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
        private readonly List<UnityAction<T0>> listeners = new();

        public void AddListener(UnityAction<T0> call)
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
        public float minValue;
        public float maxValue = 100;

        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => current;
            set
            {
                var clamped = Math.Clamp(value, minValue, maxValue);
                var changed = current != clamped;
                current = clamped;
                if (changed)
                {
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public void SetValueWithoutNotify(float value)
        {
            current = Math.Clamp(value, minValue, maxValue);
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
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right
        }

        public InputButton button;
    }

    public class EventSystem
    {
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

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public void Prepare()
        {
            isPrepared = true;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPrepared = false;
        }
    }
}
