// Stand-in for the Unity engine's media, written from what the scripts and the example call:
// Animator (bools only, no clips play), AudioSource timed by engine time, AudioClip, Sprite and
// Resources. It is not the engine: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static Dictionary<int, string> nombres = new Dictionary<int, string>();
        Dictionary<int, bool> bools = new Dictionary<int, bool>();

        public static int StringToHash(string nombre)
        {
            int hash = nombre.GetHashCode();
            nombres[hash] = nombre;
            return hash;
        }

        public void SetBool(int hash, bool valor)
        {
            bools[hash] = valor;
        }

        public void SetBool(string nombre, bool valor)
        {
            SetBool(StringToHash(nombre), valor);
        }

        public bool GetBool(string nombre)
        {
            bool valor;
            return bools.TryGetValue(StringToHash(nombre), out valor) && valor;
        }

        // The names of the bools that are true, for the example's screen.
        public IEnumerable<string> BoolsActivos()
        {
            return bools.Where(b => b.Value).Select(b => nombres[b.Key]);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip clipActual;
        double? desde;
        double posicion;

        public AudioClip clip
        {
            get { return clipActual; }
            set
            {
                clipActual = value;
                Stop();
            }
        }

        // A playing clip stops by itself once engine time has passed its length.
        public bool isPlaying
        {
            get
            {
                if (desde != null && posicion + Motor.tiempo - desde.Value >= clipActual.length)
                    Stop();
                return desde != null;
            }
        }

        // Resumes a paused clip, else starts at the beginning. With no clip nothing plays.
        public void Play()
        {
            if (clipActual == null)
                return;
            if (isPlaying)
                posicion = 0;
            desde = Motor.tiempo;
        }

        public void Pause()
        {
            if (isPlaying)
                posicion += Motor.tiempo - desde.Value;
            desde = null;
        }

        public void Stop()
        {
            desde = null;
            posicion = 0;
        }
    }

    /// <summary>
    /// Reads the Resources folder beside the build output: a .png gives a Sprite, a .wav an
    /// AudioClip, each named after its file; null when nothing is there.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string ruta)
        {
            return Load<Object>(ruta);
        }

        public static T Load<T>(string ruta) where T : Object
        {
            string archivo = Path.Combine(AppContext.BaseDirectory, "Resources", ruta);
            string nombre = Path.GetFileName(ruta);
            if (File.Exists(archivo + ".png"))
                return new Sprite { name = nombre } as T;
            if (File.Exists(archivo + ".wav"))
                return new AudioClip { name = nombre, length = DuracionWav(File.ReadAllBytes(archivo + ".wav")) } as T;
            return null;
        }

        // The data chunk's size over the fmt chunk's byte rate.
        static float DuracionWav(byte[] wav)
        {
            int bytesPorSegundo = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string bloque = System.Text.Encoding.ASCII.GetString(wav, i, 4);
                if (bloque == "fmt ")
                    bytesPorSegundo = BitConverter.ToInt32(wav, i + 16);
                if (bloque == "data")
                    return (float)BitConverter.ToInt32(wav, i + 4) / bytesPorSegundo;
            }
            return 0;
        }
    }
}
