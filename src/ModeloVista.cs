/*
 * Keeps one persistent instance of this controller across scene loads, holding the state of an AR
 * book: the chosen mode (animation or narration), which canvas is visible, the page list and
 * current page, and whether recognition is paused. Start runs iniciarValores, which resets the UI,
 * builds the page list and launches a coroutine that compares a version number fetched over HTTP
 * with the built-in one. The toggle handlers open a mode's frame and clear
 * desactivarReconocimiento so that DefaultTrackableEventHandler starts reacting to targets. Back
 * returns to the menu or quits, and the handler reads esMenuActivo and iTReconocido to stop a
 * target when the menu reappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Networking;
using System.Text;

public class ModeloVista : MonoBehaviour
{

    /// <summary>
    /// Kept equal to cvMenuPrincipal's active state; DefaultTrackableEventHandler.Update checks it
    /// with desactivarReconocimiento to end the recognised target once the menu is back.
    /// </summary>
    public bool esMenuActivo;
    public GameObject cvMenuPrincipal;

    /// <summary>
    /// These frame flags track their canvases so mostrarMenu only deactivates a frame that is
    /// currently on.
    /// </summary>
    private bool esMarcoAnimActivo;
    public GameObject cvMarcoAnim;

    private bool esMarcoNarraActivo;
    public GameObject cvMarcoNarra;

    public bool esNarracion;
    public Toggle tgNarracion;

    public bool esAnimacion;
    public Toggle tgAnimacion;

    private bool esCartelSalida;

    /// <summary>
    /// Trackable names in page order; paginaActual indexes into it, set by
    /// DefaultTrackableEventHandler through IndexOf on the trackable name, which yields -1 for a
    /// name not listed.
    /// </summary>
    public ArrayList listaPaginas;
    public int paginaActual;

    bool hayActualizacion;
    public Toggle tgActualizacion;
    string uri;
    private int version;

    /// <summary>
    /// While true, OnTrackingFound does nothing; set on start and after a narration page is
    /// recognised, and cleared when the user picks a mode.
    /// </summary>
    public bool desactivarReconocimiento;
    /// <summary>
    /// Name of the last target handled by OnTrackingFound; OnTrackingLost sets it back to null for
    /// that same target.
    /// </summary>
    public string iTReconocido;

    public static ModeloVista instance { get; private set; }

    void Awake()
    {

        // The first instance survives scene loads; any later copy destroys itself so the shared
        // state is never duplicated.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);

    }

    // Use this for initialization
    void Start()

    {


        iniciarValores();
        Debug.Log("////////////////////ESTO ES LO QUE HAY QUE MIRAR//////////");

        //EJEMPLO DE ARRAYLIST

        ArrayList alumnos = new ArrayList();

        alumnos.Add("Lucia");
        alumnos.Add("Marta");
        alumnos.Add("Paula");
        alumnos.Add("Rosa");

        Debug.Log("Cantidad de alumnos almacenados: " + alumnos.Count);
        Debug.Log("Alumnos en posición 0: " + alumnos[0]);
        Debug.Log("Alumnos en posición 1: " + alumnos[1]);
        Debug.Log("Alumnos en posición 2: " + alumnos[2]);
        Debug.Log("Alumnos en posición 3: " + alumnos[3]);


    }

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        { //la key Escape es el botón Back
            botonBack();

        }
    }


    //METODOS
    public void iniciarValores()
    {
        // Built-in version; a published title of "35" would parse to 35, which is greater than 34
        // and shows the update banner.
        version = 34;//la version de la aplicación

        // The chained assignment unchecks the toggle and clears the flag together.
        esAnimacion = tgAnimacion.isOn = false;
        tgNarracion.isOn = false;
        esNarracion = false;

        esMenuActivo = true;
        cvMenuPrincipal.SetActive(true);

        esMarcoAnimActivo = false;
        cvMarcoAnim.SetActive(false);

        esMarcoNarraActivo = false;
        cvMarcoNarra.SetActive(false);

        paginaActual = 0;
        cargarListaPaginas();

        // Recognition stays off until seleccionaAnimacion or seleccionaNarracion runs.
        desactivarReconocimiento = true;

        // The check finishes asynchronously, so the update toggle and banner change some frames
        // after start.
        StartCoroutine(verificarActualizacion());

    }

    private void cargarListaPaginas()
    {
        //Anotar las páginas que tienen animación en un array list
        listaPaginas = new ArrayList();
        // Entries must equal trackable names exactly: IndexOf compares them, botonReplay looks up
        // "IT" plus the entry, and the entry doubles as an Animator bool name.
        listaPaginas.Add("0");
        listaPaginas.Add("1");
        listaPaginas.Add("3");
        listaPaginas.Add("4I");
        listaPaginas.Add("5N");
        listaPaginas.Add("6");
        listaPaginas.Add("7N");
        listaPaginas.Add("8");
        listaPaginas.Add("9D");
        listaPaginas.Add("10");
        listaPaginas.Add("11");
        listaPaginas.Add("12");
        listaPaginas.Add("13");
        listaPaginas.Add("14");
        listaPaginas.Add("153Star");
        listaPaginas.Add("16pruebas03");
        listaPaginas.Add("17DN");

        Debug.Log("Cantidad de cosas añandidas a la lista: " + listaPaginas.Count);

    }



    public IEnumerator verificarActualizacion()
    {

        uri = "http://editorial.example/wp-json/wp/v2/pages/3211";




        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            // Yields until the request completes; isError covers network failures, so any response
            // that arrives goes to the else branch.
            yield return webRequest.Send();
            if (webRequest.isError)
            {
                Debug.Log(webRequest.error);
                Debug.Log("No es posible establecer conexión al repositorio");
                // With no connection the update toggle is hidden but left checked, matching the
                // no-update branch.
                hayActualizacion = false;
                tgActualizacion.gameObject.SetActive(false);
                tgActualizacion.isOn = true;

            }
            else
            {
                if (webRequest.isDone)
                {

                    // The body is decoded as UTF-8, and JsonUtility fills WpJson's id,
                    // title.rendered and content.rendered.
                    string jsonResult = System.Text.Encoding.UTF8.GetString(webRequest.downloadHandler.data);

                    WpJson wpJ = JsonUtility.FromJson<WpJson>(jsonResult);
                    Debug.Log("id: " + wpJ.id);
                    Debug.Log("title: " + wpJ.title.rendered);

                    Debug.Log("Content: " + wpJ.content.rendered);

                    // The title must be a plain integer; int.Parse throws FormatException
                    // otherwise, which ends the coroutine without touching the toggle.
                    int versionPublicada = int.Parse(wpJ.title.rendered);

                    if (versionPublicada > version)
                    {
                        Debug.Log("Necesito actualizar");

                        hayActualizacion = true;
                        tgActualizacion.gameObject.SetActive(true);
                        tgActualizacion.isOn = true;

                        // FindChild resolves the banner by name under the menu canvas, so renaming
                        // that child breaks this lookup and masTarde.
                        Transform ImgActualizar = cvMenuPrincipal.transform.FindChild("ImgActualizacionDisponible");

                        ImgActualizar.gameObject.SetActive(true);

                        string cadenaAMostrar = wpJ.content.rendered;
                        // Paragraph tags become spaces: "<p>Nueva</p><p>versión</p>" turns into
                        // "Nueva versión ".
                        cadenaAMostrar = cadenaAMostrar.Replace("<p>", string.Empty);
                        cadenaAMostrar = cadenaAMostrar.Replace("</p>", " ");

                        ImgActualizar.transform.FindChild("TxtMensajeWeb").gameObject.GetComponent<Text>().text = cadenaAMostrar;

                    }
                    else
                    {
                        Debug.Log("No necesito actualizar");
                        hayActualizacion = false;
                        tgActualizacion.gameObject.SetActive(false);
                        tgActualizacion.isOn = true;
                    }
                }
            }
        }
    }

    // SELECCIÓN DE ANIMACIÓN O NARRACIÓN
    public void seleccionaAnimacion()
    {
        Debug.Log("Ingresé en selecciona animación");

        // An uncheck while narration is on is a switch, so only the flag clears; an uncheck with
        // nothing else on re-checks the toggle so one mode stays selected.
        if (tgAnimacion.isOn == false)
        {
            if (esNarracion == true)
            { //solo se quiso DESTILDAR, dejar como está
                esAnimacion = false;

            }
            else
            {
                Debug.Log("se destildó, pero lo tildé nuevamente en animacion");
                tgAnimacion.isOn = true;
                esAnimacion = true;
                esMarcoAnimActivo = true;
                cvMarcoAnim.SetActive(true);
            }

        }
        else
        { //se seleccion animación
            esAnimacion = true;
            esMarcoAnimActivo = true;
            cvMarcoAnim.SetActive(true);
            if (esNarracion == true)
            { //tenía la narración seleccionada, cambio a animación
                tgNarracion.isOn = false;

            }
            else
            { // no había nada seleccionado antes

            }

        }

        // Every path hides the menu and re-enables recognition, so the next target found is
        // handled in the chosen mode.
        esMenuActivo = false;
        cvMenuPrincipal.SetActive(false);
        desactivarReconocimiento = false;
        Debug.Log("Salí deselecciona animación");
    }

    public void seleccionaNarracion()
    {
        Debug.Log("Ingresé en selecciona narración");
        // Mirrors seleccionaAnimacion with the two modes swapped, and also calls narracion
        // whenever the narration frame opens.
        if (tgNarracion.isOn == false)
        {
            if (esAnimacion == true)
            { //solo se quiso DESTILDAR, dejar como está
                esNarracion = false;
            }
            else
            {
                Debug.Log("se destildó, pero lo tildé nuevamente en narración");
                tgNarracion.isOn = true;
                esNarracion = true;
                esMarcoNarraActivo = true;
                cvMarcoNarra.SetActive(true);
                narracion();
            }
        }
        else
        { //se seleccion narración
            esNarracion = true;
            esMarcoNarraActivo = true;
            cvMarcoNarra.SetActive(true);
            narracion();
            if (esAnimacion == true)
            { //tenía la animación seleccionada, cambio a narración
                tgAnimacion.isOn = false;
            }
            else
            { // no había nada seleccionado antes

            }

        }

        esMenuActivo = false;
        cvMenuPrincipal.SetActive(false);
        desactivarReconocimiento = false;
        Debug.Log("Salí de selecciona Narración");
    }

    public void narracion()
    {
    }



    //BOTONES--------------------------------------------------

    //BOTONES NAVEGACIÓN ENTRE CONTENIDO
    public void mostrarMenu()
    {
        // Closes whichever frame is open and shows the menu; the mode flags and toggles are left
        // unchanged.
        if (esMarcoAnimActivo == true)
        {
            esMarcoAnimActivo = false;
            cvMarcoAnim.SetActive(false);
        }
        if (esMarcoNarraActivo == true)
        {
            esMarcoNarraActivo = false;
            cvMarcoNarra.SetActive(false);
        }
        esMenuActivo = true;
        cvMenuPrincipal.SetActive(true);
    }

    public void mostrarDeseaSalir()
    {
    }



    public void botonBack()
    {
        // Off the menu, Back returns to it; on the menu, Back quits.
        if (esMenuActivo == false)
        {
            mostrarMenu();
        }
        else
        {
            Application.Quit();
        }
    }



    //BOTONES SALIDA DE LA APLICACIÓN
    public void botonSalir()
    {
        Application.Quit();
        Debug.Log("Botón salir pulsado");
    }

    public void botonOpciones()
    {
        mostrarMenu();

    }

    public void botonFoto()
    {
    }

    public void botonReplay()
    {

        // For paginaActual 3 this finds "IT4I" and sets both "play" and the "4I" bool on its
        // Animator.
        GameObject.Find("IT" + listaPaginas[paginaActual]).GetComponent<Animator>().SetBool("play", true);
        GameObject.Find("IT" + listaPaginas[paginaActual]).GetComponent<Animator>().SetBool((string)listaPaginas[paginaActual], true);

        //Textos y cartel aparecen según ese parámetro
        cvMarcoAnim.GetComponent<Animator>().SetBool("buscando", false);
        // Uses the same canvas parameters as DefaultTrackableEventHandler: buscando off and replay
        // on.
        cvMarcoAnim.GetComponent<Animator>().SetBool("replay", true);

        Debug.Log("PRESIONÉ BOTÓN REPLAY!!!");
    }

    public void actualizar()
    {

        Application.OpenURL("http://editorial.example/caperucita/caperucita-aplicacion/");
        Debug.Log("actualizar presionado");
    }

    public void masTarde()
    {
        // Hides the banner only; hayActualizacion and the update toggle keep their values.
        cvMenuPrincipal.transform.FindChild("ImgActualizacionDisponible").gameObject.SetActive(false);
    }

    public void cargarSprite(string s)
    {
        // The path is relative to a Resources folder; DefaultTrackableEventHandler passes
        // "spritesimgpag/" plus the trackable name.
        cvMarcoNarra.transform.FindChild("ImgPag").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(s);

    }




}
