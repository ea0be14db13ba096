// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: graphics that hold
// what they would show, a Slider that keeps its value in range, a Button whose onClick runs on a
// click while it is enabled, and the pointer handler interfaces that Engine.Tap calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        /// <summary>The listeners a scene file sets; Instantiate points them at the clones.</summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target != null)
                    call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(call.target, null);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>
        /// This sets 100 by 100 whatever the sprite is, where Unity sizes the rect to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rect)
                rect.sizeDelta = new Vector2(100, 100);
        }
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Max(minValue, Math.Min(maxValue, value)); }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Only active and enabled is checked here; Unity's Button also needs a left click and
        /// interactable set.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }
}
