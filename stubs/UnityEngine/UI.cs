// Plain stand-in for Unity's UI, UnityEvents and TextMeshPro text: they hold what is set, events run their listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> ecouteurs = new List<UnityAction>();
        public void AddListener(UnityAction a) { ecouteurs.Add(a); }
        public void RemoveAllListeners() { ecouteurs.Clear(); }
        public void Invoke() { foreach (UnityAction a in ecouteurs.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> ecouteurs = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { ecouteurs.Add(a); }
        public void RemoveAllListeners() { ecouteurs.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in ecouteurs.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public float alphaCible = 1f;
        /// <summary>
        /// Sets alphaCible at once and ignores duration and ignoreTimeScale; Unity fades the
        /// rendered alpha over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { alphaCible = alpha; }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
            public override string ToString() { return text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private int _valeur;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public string texteAffiche;

        public int value
        {
            get { return _valeur; }
            set
            {
                int v = options.Count == 0 ? 0 : (int)Mathf.Clamp(value, 0, options.Count - 1);
                if (v == _valeur) return;
                // Unity's setter also refreshes the shown caption; here texteAffiche changes only
                // through RefreshShownValue.
                _valeur = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> textes) { foreach (string t in textes) options.Add(new OptionData(t)); }
        public void ClearOptions() { options.Clear(); _valeur = 0; }
        public void RefreshShownValue() { texteAffiche = options.Count == 0 ? "" : options[_valeur].text; }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text = "";
    }
}
