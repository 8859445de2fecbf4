// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvents: the state the scripts read and write,
// and Button clicks delivered through the stand-in's EventSystem. Nothing is drawn. Written for this
// project so that the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// Does nothing here, unlike Unity, which resizes the RectTransform to the sprite's native
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler
    {
        public bool interactable = true;

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactable && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        [SerializeField]
        private float maxValueField = 1;
        [SerializeField]
        private float valueField;

        public float maxValue
        {
            get { return maxValueField; }
            set
            {
                maxValueField = value;
                this.value = valueField;
            }
        }

        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Clamp(value, minValue, maxValueField); }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount = 2;
    }
}

namespace UnityEngine.Networking
{
    // Named by GameManager's imports; nothing in the scripts calls it.
    public class UnityWebRequest
    {
    }
}
