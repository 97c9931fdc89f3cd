// Stand-in for the Unity engine's UI, written from what the scripts and the example call: events,
// Toggle, Button, Image and Text. It is not the engine: nothing is drawn, and the example's
// commands are the taps.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> oyentes = new List<UnityAction>();

        public void AddListener(UnityAction oyente)
        {
            oyentes.Add(oyente);
        }

        public void Invoke()
        {
            foreach (UnityAction oyente in oyentes.ToArray())
                oyente();
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> oyentes = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> oyente)
        {
            oyentes.Add(oyente);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> oyente in oyentes.ToArray())
                oyente(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool marcado;

        // onValueChanged fires only when the value changes.
        public bool isOn
        {
            get { return marcado; }
            set
            {
                if (marcado == value)
                    return;
                marcado = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
    }

    public class Text : UIBehaviour
    {
        public string text;
    }
}
