// Part of the engine stand-in: event system, event data and handler interfaces (UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// The event system is ignored in this stub, unlike Unity, whose BaseEventData keeps it and
        /// reaches the current selection and input module through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    // Filled in by whoever plays the input module's part (the tests or the example).
    public class PointerEventData : BaseEventData
    {
        public List<GameObject> hovered = new List<GameObject>();

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems, oldest first; current is the first one.
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [SerializeField] private GameObject m_FirstSelected;
        private GameObject m_CurrentSelected;
        private bool m_Selecting;

        public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } }

        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        // Sends OnDeselect to the old selection and OnSelect to the new one; selecting the current
        // object again does nothing, and so does a selection made from inside those handlers.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_Selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected) return;
            m_Selecting = true;
            try
            {
                BaseEventData data = new BaseEventData(this);
                foreach (IDeselectHandler h in Handlers<IDeselectHandler>(m_CurrentSelected)) h.OnDeselect(data);
                m_CurrentSelected = selected;
                foreach (ISelectHandler h in Handlers<ISelectHandler>(m_CurrentSelected)) h.OnSelect(data);
            }
            finally
            {
                m_Selecting = false;
            }
        }

        // As Unity's event dispatch: components of the object that implement T, Behaviours only when
        // active and enabled.
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go == null) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            }
            return list;
        }

        protected override void OnEnable()
        {
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
        }

        /// <summary>
        /// Not in Unity's EventSystem: empties the list behind current, so current stays null until
        /// an event system is enabled again.
        /// </summary>
        internal static void ResetState()
        {
            s_Systems.Clear();
        }
    }
}
