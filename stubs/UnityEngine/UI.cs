// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems), written from the game's calls. A control's onValueChanged fires only when
// its value really changes; clicks arrive through the engine's input delivery (Engine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener the scene set up, as Unity's serialized persistent calls: a target object and a
    /// method name, copied with the target remapped when the object is instantiated.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        public void AddPersistentListener(Object target, string methodName, object argument) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (var call in persistentCalls.ToList())
            {
                if (call.target == null) continue;
                var args = call.hasArgument ? new[] { call.argument } : hasDynamic ? new[] { dynamicArgument } : new object[0];
                var candidates = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == call.methodName).ToList();
                var method = candidates.FirstOrDefault(m => m.GetParameters().Length == args.Length
                        && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                    ?? candidates.First(m => m.GetParameters().Length == 0);
                if (method.GetParameters().Length == 0) args = new object[0];
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistentCalls = persistentCalls.Select(c => new PersistentCall
            { target = remap(c.target), methodName = c.methodName, argument = c.argument, hasArgument = c.hasArgument }).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (var l in listeners.ToList()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color colorValue = Color.white;
        /// <summary>
        /// Setting the colour here only stores it, unlike Unity, whose Graphic.color setter also
        /// marks the graphic's vertices dirty so that it is redrawn.
        /// </summary>
        public virtual Color color { get => colorValue; set => colorValue = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite spriteValue;
        public Sprite sprite { get => spriteValue; set => spriteValue = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool interactableValue = true;
        public bool interactable { get => interactableValue; set => interactableValue = value; }
        protected bool Clickable(PointerEventData data) => data.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent onClickEvent = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => onClickEvent; set => onClickEvent = value; }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData)) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool isOnValue;
        [SerializeField] private ToggleEvent onValueChangedEvent = new ToggleEvent();
        public ToggleEvent onValueChanged { get => onValueChangedEvent; set => onValueChangedEvent = value; }

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData)) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float valueField;
        [SerializeField] private float minValueField;
        [SerializeField] private float maxValueField = 1f;
        [SerializeField] private SliderEvent onValueChangedEvent = new SliderEvent();
        public SliderEvent onValueChanged { get => onValueChangedEvent; set => onValueChangedEvent = value; }

        public float value
        {
            get => valueField;
            set
            {
                value = Mathf.Clamp(value, minValueField, maxValueField);
                if (valueField == value) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string textValue = "";
        [SerializeField] private OnChangeEvent onValueChangedEvent = new OnChangeEvent();
        public OnChangeEvent onValueChanged { get => onValueChangedEvent; set => onValueChangedEvent = value; }
        public int caretPosition { get; set; }

        public string text
        {
            get => textValue;
            set
            {
                value = value ?? "";
                if (textValue == value) return;
                textValue = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Focus for typing; the start program's set command types into any field.</summary>
        public void ActivateInputField() { }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private float valueField;
        [SerializeField] private ScrollEvent onValueChangedEvent = new ScrollEvent();
        public ScrollEvent onValueChanged { get => onValueChangedEvent; set => onValueChangedEvent = value; }

        public float value
        {
            get => valueField;
            set
            {
                value = Mathf.Clamp01(value);
                if (valueField == value) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform contentField;
        [SerializeField] private bool horizontalField = true;
        [SerializeField] private bool verticalField = true;
        [SerializeField] private Vector2 normalizedPositionField;
        [SerializeField] private ScrollRectEvent onValueChangedEvent = new ScrollRectEvent();

        public RectTransform content { get => contentField; set => contentField = value; }
        public bool horizontal { get => horizontalField; set => horizontalField = value; }
        public bool vertical { get => verticalField; set => verticalField = value; }
        public ScrollRectEvent onValueChanged { get => onValueChangedEvent; set => onValueChangedEvent = value; }

        /// <summary>
        /// In this stub the position is a stored field, clamped to 0–1 on each axis, and
        /// onValueChanged fires from this setter at once; the content is never moved. In Unity the
        /// normalized position is read from where the content sits in the viewport, setting it
        /// moves the content, and onValueChanged is raised later, from the scroll rect's
        /// LateUpdate, whenever the content has moved.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => normalizedPositionField;
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v.x == normalizedPositionField.x && v.y == normalizedPositionField.y) return;
                normalizedPositionField = v;
                onValueChanged.Invoke(v);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => normalizedPositionField.x;
            set => normalizedPosition = new Vector2(value, normalizedPositionField.y);
        }

        public float verticalNormalizedPosition
        {
            get => normalizedPositionField.y;
            set => normalizedPosition = new Vector2(normalizedPositionField.x, value);
        }
    }
}
