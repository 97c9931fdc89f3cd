// The example's scene: builds, with the engine's stand-in, the objects and names that the scripts
// look up, as the Unity scene would hold them, and passes on the user's and the camera's doings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

public static class Escena
{
    /// <summary>
    /// Every object created without a parent, in creation order; the pantalla command prints the
    /// tree from these roots, and Construir empties the list for each new scene.
    /// </summary>
    static List<GameObject> raices = new List<GameObject>();

    /// <summary>
    /// Builds the scene, loads it and runs its first frame.
    /// </summary>
    public static void Construir()
    {
        // Destroys the previous scene's objects, sets engine time back to zero and clears
        // Application.cerrada. Without it, GameObject.Find could still return an old object of the
        // same name.
        Motor.Reiniciar();
        raices.Clear();

        // No Awake runs yet, because the reset leaves the load unfinished, so every field wired
        // below is in place before any script's Awake or Start reads it.
        ModeloVista modelo = Crear("ModeloVista", null).AddComponent<ModeloVista>();

        modelo.cvMenuPrincipal = Crear("CanvasMenuPrincipal", null);
        // The listener drops the toggle's bool and just calls the action; tgActualizacion gets no
        // listener because its action is null.
        modelo.tgAnimacion = Marca(modelo.cvMenuPrincipal, "tgAnimacion", modelo.seleccionaAnimacion);
        modelo.tgNarracion = Marca(modelo.cvMenuPrincipal, "tgNarracion", modelo.seleccionaNarracion);
        modelo.tgActualizacion = Marca(modelo.cvMenuPrincipal, "tgActualizacion", null);
        Boton(modelo.cvMenuPrincipal, "btnSalir", modelo.botonSalir);
        GameObject imgActualizacion = Crear("ImgActualizacionDisponible", modelo.cvMenuPrincipal);
        Crear("TxtMensajeWeb", imgActualizacion).AddComponent<Text>();
        Boton(imgActualizacion, "btnActualizar", modelo.actualizar);
        Boton(imgActualizacion, "btnMasTarde", modelo.masTarde);
        // Deactivated after its children are added, so the offer and its buttons stay out of
        // GameObject.Find and out of tapping until a script activates the panel.
        imgActualizacion.SetActive(false);

        modelo.cvMarcoAnim = Crear("CanvasAnimaciones", null);
        modelo.cvMarcoAnim.AddComponent<Animator>();
        Boton(modelo.cvMarcoAnim, "btnReplay", modelo.botonReplay);
        Boton(modelo.cvMarcoAnim, "btnMenu", modelo.botonOpciones);

        modelo.cvMarcoNarra = Crear("CanvasNarracion", null);
        modelo.cvMarcoNarra.AddComponent<Animator>();
        // The narration buttons below call this controller's methods, so it must be added before
        // they are wired.
        controladorCanvasNarracion controlador = modelo.cvMarcoNarra.AddComponent<controladorCanvasNarracion>();
        GameObject imgPag = Crear("ImgPag", modelo.cvMarcoNarra);
        imgPag.AddComponent<Image>();
        imgPag.AddComponent<AudioSource>();
        Boton(modelo.cvMarcoNarra, "btnPlay", controlador.botonPlay);
        // Pause starts hidden, so only Play shows until narration plays.
        Boton(modelo.cvMarcoNarra, "btnPausa", controlador.botonPausa).gameObject.SetActive(false);
        Boton(modelo.cvMarcoNarra, "btnStop", controlador.botonStop);
        Boton(modelo.cvMarcoNarra, "btnSiguiente", controlador.botonSiguiente);
        Boton(modelo.cvMarcoNarra, "btnAnterior", controlador.botonAnterior);
        Boton(modelo.cvMarcoNarra, "btnMenu", modelo.botonOpciones);

        GameObject camara = Crear("ARCamera", null);
        camara.AddComponent<DigitalEyewearBehaviour>();
        camara.AddComponent<DeviceTrackerBehaviour>();
        camara.AddComponent<BackgroundPlaneBehaviour>();
        camara.AddComponent<HideExcessAreaBehaviour>();

        // One image target per page of the book, as its placeholder sprites give them.
        foreach (string archivo in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "spritesimgpag"), "*.png").OrderBy(a => a))
        {
            // A file 4I.png gives an object named IT4I with TrackableName 4I; Objetivo finds pages
            // by this same IT prefix. The sorted file list keeps creation order the same from run
            // to run.
            GameObject it = Crear("IT" + Path.GetFileNameWithoutExtension(archivo), null);
            it.AddComponent<ImageTargetBehaviour>().TrackableName = Path.GetFileNameWithoutExtension(archivo);
            it.AddComponent<DefaultTrackableEventHandler>();
            it.AddComponent<Animator>();
            GameObject animacion = Crear("Animacion", it);
            // Each page's content starts with its renderer and collider off, so nothing is seen
            // until the scripts turn them on.
            animacion.AddComponent<Renderer>().enabled = false;
            animacion.AddComponent<Collider>().enabled = false;
        }

        // Awake must run for all objects before the first frame, which then runs Start and Update;
        // reversing these would call Start before Awake.
        Motor.Cargar();
        Motor.Frame();
    }

    /// <summary>
    /// With no parent the object becomes a root for pantalla; otherwise it is attached under the
    /// parent's transform only.
    /// </summary>
    static GameObject Crear(string nombre, GameObject padre)
    {
        GameObject g = new GameObject(nombre);
        if (padre == null)
            raices.Add(g);
        else
            g.transform.parent = padre.transform;
        return g;
    }

    static Toggle Marca(GameObject padre, string nombre, UnityAction accion)
    {
        Toggle marca = Crear(nombre, padre).AddComponent<Toggle>();
        if (accion != null)
            marca.onValueChanged.AddListener(valor => accion());
        return marca;
    }

    static Button Boton(GameObject padre, string nombre, UnityAction accion)
    {
        Button boton = Crear(nombre, padre).AddComponent<Button>();
        boton.onClick.AddListener(accion);
        return boton;
    }

    /// <summary>
    /// Runs one command of the example, then the frames that follow it.
    /// </summary>
    public static void Ejecutar(string comando)
    {
        // Only the first space splits, so the argument keeps any inner spaces: "toca btnMenu"
        // gives toca and btnMenu, and "atras" gives one part with an empty argument.
        string[] partes = comando.Trim().Split(' ', 2);
        string argumento = partes.Length > 1 ? partes[1].Trim() : "";
        // Each command is followed by one frame unless espera sets another count; an unknown
        // command also runs one.
        int cuadros = 1;
        switch (partes[0])
        {
            case "toca":
                Tocar(argumento);
                break;
            case "ve":
                Camara(argumento, TrackableBehaviour.Status.TRACKED);
                break;
            case "pierde":
                Camara(argumento, TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "atras":
                // GetKeyDown sees the key only during the frame that follows, because Frame clears
                // it at its end.
                Input.teclaPulsada = KeyCode.Escape;
                break;
            case "espera":
                // Seconds become frames at 0.1 s each. "espera 1.2" gives 1.2 / 0.1 = 11.999…,
                // which rounds to 12, so rounding rather than truncation matters. The invariant
                // culture makes "0.5" parse the same in any locale.
                cuadros = (int)Math.Round(double.Parse(argumento, System.Globalization.CultureInfo.InvariantCulture) / Motor.paso);
                break;
            case "fin":
                Objetivo(argumento, it => it.GetComponent<DefaultTrackableEventHandler>().replay());
                break;
            case "pantalla":
                foreach (GameObject raiz in raices)
                    Mostrar(raiz.transform, "");
                break;
            default:
                Console.WriteLine("Comandos: toca NOMBRE, ve PAGINA, pierde PAGINA, atras, espera SEGUNDOS, fin PAGINA, pantalla");
                break;
        }
        // Stops as soon as the app quits, for example after atras on the main menu, so no frame
        // runs after Application.Quit.
        for (int i = 0; i < cuadros && !Application.cerrada; i++)
            Motor.Frame();
    }

    static void Tocar(string nombre)
    {
        // Find sees only active objects and takes the first match in creation order. Both canvases
        // hold a btnMenu, so a tap reaches the one on the canvas that is showing while only one is
        // active.
        GameObject g = GameObject.Find(nombre);
        Selectable control = g == null ? null : g.GetComponent<Selectable>();
        // Any selectable that is not a Toggle is treated as a Button, which matches every
        // selectable this scene builds. Flipping a toggle always changes its value, so its
        // listeners run; exceptions from either path are logged by Proteger.
        if (control == null)
            Console.WriteLine(nombre + " no está a la vista");
        else if (!control.interactable)
            Console.WriteLine(nombre + " no se puede tocar");
        else if (control is Toggle)
            Motor.Proteger(() => ((Toggle)control).isOn = !((Toggle)control).isOn);
        else
            Motor.Proteger(((Button)control).onClick.Invoke);
    }

    static void Camara(string pagina, TrackableBehaviour.Status estado)
    {
        // Reports the new status, with the previous one, to every handler registered on the page's
        // trackable.
        Objetivo(pagina, it => it.GetComponent<TrackableBehaviour>().InformarEstado(estado));
    }

    static void Objetivo(string pagina, Action<GameObject> accion)
    {
        GameObject it = GameObject.Find("IT" + pagina);
        if (it == null)
            Console.WriteLine("No hay página " + pagina);
        else
            Motor.Proteger(() => accion(it));
    }

    /// <summary>
    /// An inactive object is skipped together with its whole subtree, and each level is indented
    /// two spaces more. A ticked toggle prints as "tgAnimacion [x]", and an image prints its
    /// sprite's name or "ninguna".
    /// </summary>
    static void Mostrar(Transform t, string sangria)
    {
        GameObject g = t.gameObject;
        if (!g.activeSelf)
            return;
        string linea = sangria + g.name;
        Toggle marca = g.GetComponent<Toggle>();
        if (marca)
            linea += marca.isOn ? " [x]" : " [ ]";
        Button boton = g.GetComponent<Button>();
        if (boton)
            linea += boton.interactable ? " (botón)" : " (botón desactivado)";
        Text texto = g.GetComponent<Text>();
        if (texto)
            linea += " \"" + texto.text + "\"";
        Image imagen = g.GetComponent<Image>();
        if (imagen)
            linea += " imagen: " + (imagen.sprite ? imagen.sprite.name : "ninguna");
        AudioSource audio = g.GetComponent<AudioSource>();
        if (audio && audio.clip)
            linea += " audio: " + audio.clip.name + (audio.isPlaying ? " sonando" : " callado");
        Animator animador = g.GetComponent<Animator>();
        // Only bools that are currently true are listed, so an animator with all bools false adds
        // nothing.
        if (animador && animador.BoolsActivos().Any())
            linea += " animador: " + string.Join(", ", animador.BoolsActivos());
        Renderer renderer = g.GetComponent<Renderer>();
        if (renderer && renderer.enabled)
            linea += " se ve";
        Console.WriteLine(linea);
        for (int i = 0; i < t.childCount; i++)
            Mostrar(t.GetChild(i), sangria + "  ");
    }
}
