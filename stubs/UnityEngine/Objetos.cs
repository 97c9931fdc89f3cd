// Stand-in for the Unity engine's objects, written from what the scripts and the example call:
// Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, Renderer and Collider.
// It is not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destruido;

        static bool Vivo(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destruido;
        }

        // A destroyed object equals null, as in Unity.
        public static implicit operator bool(Object o)
        {
            return Vivo(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Vivo(a) || Vivo(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes the object out of the scene: a GameObject with its components and children.
        /// </summary>
        public static void Destroy(Object o)
        {
            // This stub destroys at once, removing children, components and the parent link on the
            // spot; Unity delays the actual destruction until after the current Update loop.
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform hijo in g.transform.hijos.ToArray())
                    Destroy(hijo.gameObject);
                foreach (Component c in g.componentes.ToArray())
                    Destroy(c);
                g.transform.parent = null;
                Motor.objetos.Remove(g);
            }
            Component componente = o as Component;
            if (componente != null)
            {
                componente.gameObject.componentes.Remove(componente);
                Motor.componentes.Remove(componente);
            }
            o.destruido = true;
        }

        // There are no scene loads here, so every object is kept.
        public static void DontDestroyOnLoad(Object o)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // This stub returns the first component of the type in creation order, even on an
            // inactive object; Unity's FindObjectOfType skips inactive objects.
            return Motor.componentes.OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> componentes = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string nombre)
        {
            name = nombre;
            activeSelf = true;
            transform = Agregar(new Transform());
            Motor.objetos.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool valor)
        {
            activeSelf = valor;
            Motor.Despertar();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Agregar(new T());
            Motor.Despertar();
            return c;
        }

        T Agregar<T>(T c) where T : Component
        {
            c.gameObject = this;
            componentes.Add(c);
            Motor.componentes.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return componentes.OfType<T>().FirstOrDefault();
        }

        // The object itself and its descendants; inactive ones only when asked.
        public T[] GetComponentsInChildren<T>(bool incluirInactivos)
        {
            List<T> lista = new List<T>();
            if (incluirInactivos || activeInHierarchy)
                lista.AddRange(componentes.OfType<T>());
            foreach (Transform hijo in transform.hijos)
                lista.AddRange(hijo.gameObject.GetComponentsInChildren<T>(incluirInactivos));
            return lista.ToArray();
        }

        // Active objects only, as in Unity.
        public static GameObject Find(string nombre)
        {
            return Motor.objetos.FirstOrDefault(g => g.activeInHierarchy && g.name == nombre);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool incluirInactivos)
        {
            return gameObject.GetComponentsInChildren<T>(incluirInactivos);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> hijos = new List<Transform>();
        Transform padre;

        public Transform parent
        {
            get { return padre; }
            set
            {
                if (padre != null)
                    padre.hijos.Remove(this);
                padre = value;
                if (padre != null)
                    padre.hijos.Add(this);
            }
        }

        public int childCount
        {
            get { return hijos.Count; }
        }

        public Transform GetChild(int indice)
        {
            return hijos[indice];
        }

        // A direct child by name, active or not.
        public Transform FindChild(string nombre)
        {
            // This stub matches only a direct child's exact name; Unity's version also takes a
            // path such as a/b down the hierarchy.
            return hijos.FirstOrDefault(h => h.gameObject.name == nombre);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado;

        // Runs the coroutine up to its first yield at once.
        public void StartCoroutine(IEnumerator rutina)
        {
            Motor.Avanzar(rutina);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
}
