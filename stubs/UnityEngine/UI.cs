// Part of the engine stand-in: UI components (UnityEngine.UI).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        private CanvasRenderer m_CanvasRenderer;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material { get { return m_Material; } set { m_Material = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        // Tweens the CanvasRenderer's colour, not Graphic.color. On an inactive object, or with a
        // duration of 0 or less, the target is reached at once.
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            Color current = canvasRenderer.GetColor();
            Color target = targetColor;
            if (!useRGB)
            {
                target.r = current.r;
                target.g = current.g;
                target.b = current.b;
            }
            if (!useAlpha) target.a = current.a;
            bool now = duration <= 0f || !gameObject.activeInHierarchy;
            canvasRenderer.Tween(target, now ? 0f : duration, ignoreTimeScale);
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        protected override void OnDisable()
        {
            // A fade runs as a coroutine of this object in Unity, so deactivating stops it.
            if (m_CanvasRenderer != null && !gameObject.activeInHierarchy) m_CanvasRenderer.Freeze();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    // A pointer click (sent by the host through IPointerClickHandler) fires onClick.
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The pointer event is ignored here, unlike Unity, whose Button fires onClick only for
            // a left-button click.
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }

    // Setting isOn fires onValueChanged only on a change. In an active group, turning on turns the
    // group's other toggles off, and a group without switch-off keeps its last toggle on (still
    // sending onValueChanged(true)).
    [RequireComponent(typeof(RectTransform))]
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                JoinGroup();
            }
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
            // A group without switch-off keeps its last toggle on, and the change is still sent.
            m_IsOn = value || (grouped && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this));
            if (value && grouped) m_Group.NotifyToggleOn(this, sendCallback);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        private void JoinGroup()
        {
            if (m_Group == null || !isActiveAndEnabled) return;
            m_Group.RegisterToggle(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, any pointer button toggles here, while Unity's Toggle reacts only to
            // the left button.
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }

        protected override void OnEnable()
        {
            JoinGroup();
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }

        protected override void OnDestroy()
        {
            if (m_Group != null) m_Group.EnsureValidState();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        // Registered toggles in registration order (runtime only; read by the project's GetToggles()).
        protected List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null || !m_Toggles.Contains(toggle))
            {
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t != toggle) t.Set(false, sendCallback);
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return m_Toggles.Exists(t => t != toggle && t.isOn);
        }

        // Without switch-off, turns the first toggle on when none is; keeps only the first one on
        // when several are.
        public void EnsureValidState()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
            {
                m_Toggles[0].isOn = true;
                NotifyToggleOn(m_Toggles[0]);
            }
            Toggle first = m_Toggles.Find(t => t.isOn);
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t.isOn && t != first) t.isOn = false;
            }
        }

        protected override void Start()
        {
            EnsureValidState();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }

        // Clamped to minValue..maxValue (rounded half to even with wholeNumbers); onValueChanged
        // fires only on a change.
        public virtual float value { get { return m_Value; } set { Set(value); } }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = (float)Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";

        /// <summary>
        /// Setting text here only stores it, with null becoming empty, unlike Unity's InputField,
        /// which also applies its character limit and content type and sends onValueChanged.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private Text m_ItemText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();

        public RectTransform template { get { return m_Template; } set { m_Template = value; } }
        public Text itemText { get { return m_ItemText; } set { m_ItemText = value; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100f;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        [SerializeField] private float m_AspectRatio = 1f;

        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
    }
}
