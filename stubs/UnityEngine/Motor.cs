// Stand-in for the Unity engine's player loop, written from what the scripts and the example call:
// Awake, Start and Update of each MonoBehaviour, coroutines, a fixed time step, and exceptions
// logged without ending the run. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Motor
    {
        // Engine time advances this much each frame, never by the wall clock.
        public const double paso = 0.1;
        static int cuadros;
        public static double tiempo { get { return cuadros * paso; } }

        internal static List<GameObject> objetos = new List<GameObject>();
        internal static List<Component> componentes = new List<Component>();
        static List<KeyValuePair<IEnumerator, AsyncOperation>> corrutinas = new List<KeyValuePair<IEnumerator, AsyncOperation>>();
        static bool cargado;

        /// <summary>
        /// Destroys the last scene and starts a new one, with engine time at zero.
        /// </summary>
        public static void Reiniciar()
        {
            foreach (GameObject g in objetos.ToArray())
                Object.Destroy(g);
            corrutinas.Clear();
            cargado = false;
            cuadros = 0;
            Application.cerrada = false;
        }

        /// <summary>
        /// Ends the scene load: every object exists now, so each Awake may run.
        /// </summary>
        public static void Cargar()
        {
            cargado = true;
            Despertar();
        }

        // Awake runs once per component, when its object is active.
        internal static void Despertar()
        {
            if (!cargado)
                return;
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToArray())
            {
                if (m && !m.despierto && m.gameObject.activeInHierarchy)
                {
                    m.despierto = true;
                    Llamar(m, "Awake");
                }
            }
        }

        public static void Frame()
        {
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToArray())
            {
                if (m && m.isActiveAndEnabled && !m.iniciado)
                {
                    m.iniciado = true;
                    Llamar(m, "Start");
                }
            }
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToArray())
            {
                if (m && m.isActiveAndEnabled && m.iniciado)
                    Llamar(m, "Update");
            }
            foreach (KeyValuePair<IEnumerator, AsyncOperation> c in corrutinas.ToArray())
            {
                if (c.Value == null || c.Value.isDone)
                {
                    corrutinas.Remove(c);
                    Avanzar(c.Key);
                }
            }
            Input.teclaPulsada = null;
            cuadros++;
        }

        // Runs a coroutine up to its next yield. A yielded AsyncOperation holds it until done.
        internal static void Avanzar(IEnumerator rutina)
        {
            Proteger(() =>
            {
                if (rutina.MoveNext())
                    corrutinas.Add(new KeyValuePair<IEnumerator, AsyncOperation>(rutina, rutina.Current as AsyncOperation));
            });
        }

        static void Llamar(MonoBehaviour m, string metodo)
        {
            MethodInfo mi = m.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi != null)
                Proteger(() => mi.Invoke(m, null));
        }

        /// <summary>
        /// Runs an engine call. An exception is logged and the run goes on, as in Unity.
        /// </summary>
        public static void Proteger(Action accion)
        {
            try
            {
                accion();
            }
            catch (Exception e)
            {
                Exception causa = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(causa.GetType().Name + ": " + causa.Message);
            }
        }
    }
}
