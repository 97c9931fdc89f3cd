/*
 * Drives the book's scripts end to end through the example's scene and its text commands, and
 * checks what an app user would see. Each test calls Construir, which redirects the console,
 * starts a loopback listener and points HttpClient.DefaultProxy at it, so the update check's
 * request is answered by Responder in this class, then builds a fresh scene. Assertions look
 * objects up with GameObject.Find, which sees only active objects, so a canvas's visibility is
 * read from whether it can be found. xUnit makes a new instance per test, and Dispose stops that
 * instance's listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

// The scripts share static state: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the book, each through the example's scene and commands.
/// </summary>
public class PruebasTrabajos : IDisposable
{
    /// <summary>
    /// Captures everything written to the console, including Debug.Log lines and the OpenURL line
    /// the stub writes.
    /// </summary>
    StringWriter salida = new StringWriter();
    /// <summary>
    /// Port 0 lets the system choose a free port, which Construir reads back from LocalEndpoint.
    /// </summary>
    TcpListener servidor = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// The request line of the one request the listener serves; it stays empty if no request
    /// arrives.
    /// </summary>
    string pedido = "";

    // Builds the scene. The update check reaches a local server through the proxy setting; it
    // answers the given title, or nothing when the title is null.
    void Construir(string titulo = "34", string contenido = "")
    {
        // Redirected before the scene is built, so output from Awake, Start and the first frame is
        // captured too.
        Console.SetOut(salida);
        servidor.Start();
        // The stub's UnityWebRequest makes a new HttpClient for each Send, and that client follows
        // DefaultProxy. The request therefore goes to this listener whatever host it names, with
        // the absolute URL in its request line.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)servidor.LocalEndpoint).Port);
        // With the listener stopped the connection is refused, which gives the request's error
        // path.
        if (titulo == null)
            servidor.Stop();
        else
            Task.Run(() => Responder("{\"id\":3211,\"title\":{\"rendered\":\"" + titulo + "\"},\"content\":{\"rendered\":\"" + contenido + "\"}}"));
        Escena.Construir();
    }

    void Responder(string json)
    {
        using (TcpClient cliente = servidor.AcceptTcpClient())
        {
            StreamReader lector = new StreamReader(cliente.GetStream());
            // Set before the response is written, so once the synchronous Send has returned,
            // pedido already holds the request line.
            pedido = lector.ReadLine();
            // Skips the request headers up to the blank line that ends them, then answers.
            while (lector.ReadLine() != "")
            {
            }
            byte[] cuerpo = Encoding.UTF8.GetBytes(json);
            // Content-Length and Connection: close tell the client where the body ends.
            byte[] cabecera = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + cuerpo.Length + "\r\nConnection: close\r\n\r\n");
            cliente.GetStream().Write(cabecera);
            cliente.GetStream().Write(cuerpo);
        }
    }

    public void Dispose()
    {
        servidor.Stop();
    }

    static ModeloVista M
    {
        get { return ModeloVista.instance; }
    }

    /// <summary>
    /// False when the object or any of its ancestors is inactive, as well as when no such object
    /// exists.
    /// </summary>
    static bool Visible(string nombre)
    {
        return GameObject.Find(nombre) != null;
    }

    static Animator Animador(string nombre)
    {
        // Throws if the object is not visible, because Find then gives null.
        return GameObject.Find(nombre).GetComponent<Animator>();
    }

    static Button Boton(string padre, string nombre)
    {
        // The parent must be visible, but FindChild also returns inactive children, so this
        // reaches a hidden button too.
        return GameObject.Find(padre).transform.FindChild(nombre).gameObject.GetComponent<Button>();
    }

    static AudioSource Audio
    {
        get { return GameObject.Find("ImgPag").GetComponent<AudioSource>(); }
    }

    /// <summary>
    /// Sprites are named after their file, so this is the page shown, such as "4I".
    /// </summary>
    static string Hoja
    {
        get { return GameObject.Find("ImgPag").GetComponent<Image>().sprite.name; }
    }

    [Fact]
    public void Inicio()
    {
        Construir();
        Assert.True(Visible("CanvasMenuPrincipal"));
        Assert.False(Visible("CanvasAnimaciones") || Visible("CanvasNarracion"));
        Assert.False(M.tgAnimacion.isOn || M.tgNarracion.isOn);
        Assert.Equal(17, M.listaPaginas.Count);
        Assert.True(M.desactivarReconocimiento);
        // The request went through the proxy, so its request line carries the full URL, including
        // this path.
        Assert.Contains("/wp-json/wp/v2/pages/3211", pedido);

        ModeloVista primero = M;
        // The scene is already loaded, so AddComponent runs this second model's Awake at once; the
        // shared instance stays the first one, and the new object can no longer be found.
        new GameObject("OtroModelo").AddComponent<ModeloVista>();
        Assert.Same(primero, M);
        Assert.False(Visible("OtroModelo"));
    }

    /// <summary>
    /// Each row gives the title and content served, then whether the update toggle is shown,
    /// whether it is ticked, and the expected offer text; null in the first column means no server
    /// answers, and a null message means no offer appears.
    /// </summary>
    [Theory]
    [InlineData("35", "<p>Nueva</p><p>versión</p>", true, true, "Nueva versión ")]
    [InlineData("34", "", false, true, null)]
    [InlineData(null, "", false, true, null)]
    [InlineData("v35", "", true, false, null)]
    public void VerificarActualizacion(string titulo, string contenido, bool toggleVisible, bool toggleMarcado, string mensaje)
    {
        Construir(titulo, contenido);
        // One frame of 0.1 s, in which the check's coroutine resumes after its finished request.
        Escena.Ejecutar("espera 0.1");
        Assert.Equal(toggleVisible, M.tgActualizacion.gameObject.activeSelf);
        Assert.Equal(toggleMarcado, M.tgActualizacion.isOn);
        Assert.Equal(mensaje != null, Visible("ImgActualizacionDisponible"));
        if (mensaje != null)
            Assert.Equal(mensaje, GameObject.Find("TxtMensajeWeb").GetComponent<Text>().text);

        // The app goes on after any outcome.
        Escena.Ejecutar("toca tgNarracion");
        Assert.True(Visible("CanvasNarracion"));
    }

    [Fact]
    public void OfertaDeActualizacion()
    {
        Construir("40", "<p>Hay otra</p>");
        Escena.Ejecutar("espera 0.1");
        Escena.Ejecutar("toca btnActualizar");
        Assert.Contains("OpenURL http://editorial.example/caperucita/caperucita-aplicacion/", salida.ToString());
        Escena.Ejecutar("toca btnMasTarde");
        Assert.False(Visible("ImgActualizacionDisponible"));
    }

    [Fact]
    public void ElegirModo()
    {
        Construir();
        Escena.Ejecutar("toca tgAnimacion");
        Assert.True(Visible("CanvasAnimaciones"));
        Assert.False(Visible("CanvasMenuPrincipal"));
        Assert.False(M.desactivarReconocimiento);

        // Narration while animation is on: animation is unticked, the panel reads page 0 at once.
        Escena.Ejecutar("toca btnMenu");
        Escena.Ejecutar("toca tgNarracion");
        Assert.False(M.tgAnimacion.isOn || M.esAnimacion);
        Assert.True(M.tgNarracion.isOn && Visible("CanvasNarracion"));
        // Choosing narration shows page 0 at once, with its sprite named "0".
        Assert.Equal("0", Hoja);
        Assert.True(Audio.isPlaying);

        // Unticking the only ticked mode ticks it again.
        Escena.Ejecutar("toca btnMenu");
        Escena.Ejecutar("toca tgNarracion");
        Assert.True(M.tgNarracion.isOn && M.esNarracion);
        Assert.True(Visible("CanvasNarracion"));
        Assert.False(Visible("CanvasMenuPrincipal"));

        // And the same the other way.
        Escena.Ejecutar("toca btnMenu");
        Escena.Ejecutar("toca tgAnimacion");
        Assert.False(M.tgNarracion.isOn || M.esNarracion);
        Escena.Ejecutar("toca btnMenu");
        Escena.Ejecutar("toca tgAnimacion");
        Assert.True(M.tgAnimacion.isOn && M.esAnimacion);
        Assert.True(Visible("CanvasAnimaciones"));
    }

    [Fact]
    public void AnimacionDePaginaEncontrada()
    {
        Construir();
        Escena.Ejecutar("ve 3");
        // With no mode chosen yet, finding a page starts nothing.
        Assert.False(Animador("IT3").GetBool("play"));

        Escena.Ejecutar("toca tgAnimacion");
        Escena.Ejecutar("ve 3");
        Assert.True(Animador("IT3").GetBool("3") && Animador("IT3").GetBool("play"));
        Assert.True(GameObject.Find("IT3").GetComponentsInChildren<Renderer>(true)[0].enabled);
        Assert.False(Animador("CanvasAnimaciones").GetBool("buscando"));
        Assert.True(Animador("CanvasAnimaciones").GetBool("replay"));
        // Page 3 sits at index 2 of the page list.
        Assert.Equal(2, M.paginaActual);

        // Turned on here so the next step can show that losing the page turns the collider off
        // again.
        GameObject.Find("IT3").GetComponentsInChildren<Collider>(true)[0].enabled = true;
        Escena.Ejecutar("pierde 3");
        Assert.False(Animador("IT3").GetBool("3") || Animador("IT3").GetBool("play"));
        Assert.False(GameObject.Find("IT3").GetComponentsInChildren<Renderer>(true)[0].enabled);
        Assert.False(GameObject.Find("IT3").GetComponentsInChildren<Collider>(true)[0].enabled);
        Assert.True(Animador("CanvasAnimaciones").GetBool("buscando"));
        Assert.False(Animador("CanvasAnimaciones").GetBool("replay"));
    }

    [Fact]
    public void Replay()
    {
        Construir();
        Escena.Ejecutar("toca tgAnimacion");
        Escena.Ejecutar("ve 5N");
        Escena.Ejecutar("fin 5N");
        Assert.False(Animador("IT5N").GetBool("play"));
        Assert.False(Animador("CanvasAnimaciones").GetBool("buscando") || Animador("CanvasAnimaciones").GetBool("replay"));

        Escena.Ejecutar("toca btnReplay");
        Assert.True(Animador("IT5N").GetBool("play") && Animador("IT5N").GetBool("5N"));
        Assert.True(Animador("CanvasAnimaciones").GetBool("replay"));
        Assert.False(Animador("CanvasAnimaciones").GetBool("buscando"));
    }

    [Fact]
    public void NarracionDePaginaEncontrada()
    {
        Construir();
        Escena.Ejecutar("toca tgNarracion");
        // Twelve frames, more than the one-second clip of page 0, so that narration has ended
        // before the page is found.
        Escena.Ejecutar("espera 1.2");
        // Made non-interactable here to show that finding a page makes Stop usable again.
        Boton("CanvasNarracion", "btnStop").interactable = false;
        Escena.Ejecutar("ve 4I");
        Assert.Equal("4I", Hoja);
        Assert.True(Audio.isPlaying && Audio.clip.name == "4I");
        Assert.False(Visible("btnSiguiente") || Visible("btnAnterior"));
        Assert.True(Boton("CanvasNarracion", "btnStop").interactable);
        Assert.False(Animador("CanvasNarracion").GetBool("MiraChica"));
        Assert.True(M.desactivarReconocimiento);

        // While 4I's narration is playing, finding another page leaves the page unchanged.
        Escena.Ejecutar("ve 6");
        Assert.Equal("4I", Hoja);
    }

    [Fact]
    public void ControlesDeNarracion()
    {
        Construir();
        Escena.Ejecutar("toca tgNarracion");
        // Five frames into the one-second clip, so about half of it is left when paused.
        Escena.Ejecutar("espera 0.5");
        Escena.Ejecutar("toca btnPausa");
        Assert.False(Audio.isPlaying);
        Assert.True(Visible("btnPlay") && Visible("btnSiguiente") && Visible("btnAnterior"));
        Assert.True(Animador("CanvasNarracion").GetBool("MiraChica"));
        Assert.False(M.desactivarReconocimiento);

        // Play resumes where it paused: the rest of the one-second clip.
        Escena.Ejecutar("espera 1");
        Escena.Ejecutar("toca btnPlay");
        Assert.True(Audio.isPlaying && Visible("btnPausa"));
        Assert.False(Visible("btnSiguiente") || Visible("btnAnterior"));
        Assert.True(M.desactivarReconocimiento);
        Escena.Ejecutar("espera 0.6");
        Assert.False(Audio.isPlaying);
        Assert.True(Visible("btnPlay") && Visible("btnSiguiente") && Visible("btnAnterior"));
        Assert.True(Animador("CanvasNarracion").GetBool("MiraChica"));
        Assert.False(M.desactivarReconocimiento);

        // Stop rewinds: play starts again at the beginning.
        Escena.Ejecutar("toca btnPlay");
        Escena.Ejecutar("espera 0.5");
        Escena.Ejecutar("toca btnStop");
        Assert.False(Audio.isPlaying);
        Assert.True(Visible("btnPlay"));
        Escena.Ejecutar("toca btnPlay");
        // Had Stop not rewound, about 0.5 s plus 0.8 s would pass the one-second length and the
        // clip would have stopped; from the start, 0.8 s is still inside it.
        Escena.Ejecutar("espera 0.8");
        Assert.True(Audio.isPlaying);
    }

    [Fact]
    public void PasarPaginas()
    {
        Construir();
        Escena.Ejecutar("toca tgNarracion");
        Escena.Ejecutar("espera 1.2");
        // On page 0, Previous is disabled and the page stays 0.
        Escena.Ejecutar("toca btnAnterior");
        Assert.False(Boton("CanvasNarracion", "btnAnterior").interactable);
        Assert.Equal(0, M.paginaActual);

        Escena.Ejecutar("toca btnSiguiente");
        Assert.Equal("1", Hoja);
        Assert.True(Audio.isPlaying && Audio.clip.name == "1");
        Assert.True(Boton("CanvasNarracion", "btnAnterior").interactable);

        Escena.Ejecutar("espera 1.2");
        // Jumps to the last page, index 16, so Next is disabled after the tap.
        Escena.Ejecutar("ve 17DN");
        Escena.Ejecutar("espera 1.2");
        Escena.Ejecutar("toca btnSiguiente");
        Assert.False(Boton("CanvasNarracion", "btnSiguiente").interactable);
        Assert.Equal(16, M.paginaActual);
        Escena.Ejecutar("toca btnAnterior");
        Assert.Equal("16pruebas03", Hoja);
        Assert.True(Boton("CanvasNarracion", "btnSiguiente").interactable);
    }

    [Fact]
    public void MenuAtrasYSalir()
    {
        Construir();
        Escena.Ejecutar("toca tgAnimacion");
        Escena.Ejecutar("atras");
        Assert.True(Visible("CanvasMenuPrincipal"));
        Assert.False(Visible("CanvasAnimaciones"));

        // The last found page drops its content once the menu shows with recognition on, even
        // after another page was lost.
        Escena.Ejecutar("toca tgAnimacion");
        Escena.Ejecutar("ve 8");
        Escena.Ejecutar("ve 3");
        Escena.Ejecutar("pierde 8");
        Escena.Ejecutar("toca btnMenu");
        Assert.False(Visible("CanvasAnimaciones"));
        Assert.False(Animador("IT3").GetBool("play"));
        Assert.True(M.desactivarReconocimiento);
        Assert.False(Application.cerrada);

        // Back on the main menu quits the app.
        Escena.Ejecutar("atras");
        Assert.True(Application.cerrada);
    }

    [Fact]
    public void BotonSalir()
    {
        Construir();
        Escena.Ejecutar("toca btnSalir");
        Assert.True(Application.cerrada);
    }

    [Fact]
    public void BuscarEyewear()
    {
        Construir();
        Assert.Same(GameObject.Find("ARCamera").GetComponent<DigitalEyewearBehaviour>(), DigitalEyewearBehaviour.Instance);
        UnityEngine.Object.Destroy(GameObject.Find("ARCamera"));
        // Once the camera object is destroyed, Instance gives null rather than the destroyed
        // component.
        Assert.Null(DigitalEyewearBehaviour.Instance);
    }
}
