// Stand-in for Unity (not Unity): sprites, camera, audio and UI components. Nothing is drawn
// or heard; they hold what a player would see and hear, which the example prints.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain field, so any value is kept. Unity's Slider clamps its value between
        /// minValue and maxValue.
        /// </summary>
        public float value;
    }
}
