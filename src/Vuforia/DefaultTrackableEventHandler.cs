using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom event handler behavior, consider inheriting from this class instead.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        private TrackableBehaviour mTrackableBehaviour;

        private GameObject canvasNarracion;
        private GameObject canvasAnimacion;
        private Animator animatorControllerCanvasNarracion;
        private Animator animatorControllerCanvasAnimaciones;
        private GameObject imgPag;
        private AudioSource audioPag;
        private string iTCargado;

        /// <summary>
        /// The canvases are looked up by name, and GameObject.Find sees only active objects, so
        /// both canvases must be active when this runs. The initial animator flags are also set
        /// here.
        /// </summary>
        void Awake()
        {
            canvasNarracion = GameObject.Find("CanvasNarracion");
            canvasAnimacion = GameObject.Find("CanvasAnimaciones");

            animatorControllerCanvasNarracion = canvasNarracion.GetComponent<Animator>(); //carga el Animator del CanvasNarracion
            imgPag = canvasNarracion.transform.FindChild("ImgPag").gameObject;
            audioPag = imgPag.GetComponent<AudioSource>();

            animatorControllerCanvasAnimaciones = canvasAnimacion.GetComponent<Animator>(); //carga el Animator del CanvasAnimaciones

            animatorControllerCanvasNarracion.SetBool("MiraChica", true);

            animatorControllerCanvasAnimaciones.SetBool("buscando", true);
            animatorControllerCanvasAnimaciones.SetBool("replay", false);

        }
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        private void Update()
        {

            // Runs in every handler, but only the one whose name matches iTReconocido acts. It
            // turns recognition off once and drops its content while the menu is showing.
            if (ModeloVista.instance.esMenuActivo == true && ModeloVista.instance.desactivarReconocimiento == false)
            {
                if (ModeloVista.instance.iTReconocido == this.mTrackableBehaviour.TrackableName)
                {
                    ModeloVista.instance.desactivarReconocimiento = true;
                    OnTrackingLost();
                }
            }
        }

        /// <summary>
        /// Clears play on this target's Animator and both canvas flags.
        /// </summary>
        public void replay()
        {
            GetComponent<Animator>().SetBool("play", false);

            //Textos y cartel aparecen según estos parámetros
            animatorControllerCanvasAnimaciones.SetBool("buscando", false);
            animatorControllerCanvasAnimaciones.SetBool("replay", false);
        }

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
            TrackableBehaviour.Status previousStatus,
            TrackableBehaviour.Status newStatus)
        {
            // DETECTED, TRACKED and EXTENDED_TRACKED count as found. Any other status counts as
            // lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();

            }
            else
            {
                OnTrackingLost();
            }
        }

        private void OnTrackingFound()
        {



            // Found targets are ignored while recognition is turned off.
            if (ModeloVista.instance.desactivarReconocimiento == false)
            {
                ModeloVista.instance.iTReconocido = this.mTrackableBehaviour.TrackableName;
                // IndexOf returns -1 for a name that is not in listaPaginas.
                ModeloVista.instance.paginaActual = ModeloVista.instance.listaPaginas.IndexOf(this.mTrackableBehaviour.TrackableName);

                if (ModeloVista.instance.esNarracion == true)
                { //si el check de reconocimiento está tildado, sirve para que los it solo se activen de a uno
                    // In narration mode recognition is turned off after the first page, so other
                    // targets do not replace it until a mode is selected again.
                    ModeloVista.instance.desactivarReconocimiento = true; //para que siga activado
                    animatorControllerCanvasNarracion.SetBool(Animator.StringToHash("MiraChica"), false); //desactiva el cartel de "mira a la chica" cuando se encuentra una imagen
                    ModeloVista.instance.paginaActual = ModeloVista.instance.listaPaginas.IndexOf(this.mTrackableBehaviour.TrackableName);

                    //Cambia el sprite de la imagen y carga el audio
                    ModeloVista.instance.cargarSprite("spritesimgpag/" + this.mTrackableBehaviour.TrackableName);


                    //Activa los botones
                    canvasNarracion.transform.FindChild("btnStop").gameObject.GetComponent<Button>().interactable = true;
                    canvasNarracion.transform.FindChild("btnPlay").gameObject.GetComponent<Button>().interactable = true; //el botón de play me activa el sonido
                    canvasNarracion.transform.FindChild("btnPausa").gameObject.GetComponent<Button>().interactable = true;
                    //desactiva temporalmente los botones de siguiente y anterior
                    canvasNarracion.transform.FindChild("btnSiguiente").gameObject.SetActive(false);
                    canvasNarracion.transform.FindChild("btnAnterior").gameObject.SetActive(false);
                    canvasNarracion.transform.FindChild("btnAnterior").gameObject.GetComponent<Button>().interactable = true;
                    canvasNarracion.transform.FindChild("btnSiguiente").gameObject.GetComponent<Button>().interactable = true;
                    // The clip is named after the trackable. If the same source is already
                    // playing, it is not restarted.
                    audioPag.clip = Resources.Load<AudioClip>("audios/narracion/" + this.mTrackableBehaviour.TrackableName);
                    audioPag.enabled = true;
                    if (!audioPag.isPlaying)
                    {
                        audioPag.Play();
                    }

                }
                if (ModeloVista.instance.esAnimacion == true)
                { //si el check está tildado, reproduce la animación

                    // This target needs a child named "Animacion". Its renderers are enabled even
                    // when inactive.
                    GameObject ani = transform.FindChild("Animacion").gameObject;
                    Renderer[] rendererComponentsAni = ani.GetComponentsInChildren<Renderer>(true);

                    //Textos y cartel aparecen según ese parámetro
                    animatorControllerCanvasAnimaciones.SetBool("buscando", false);
                    animatorControllerCanvasAnimaciones.SetBool("replay", true);

                    // The Animator must have a bool named after this trackable, plus "play".
                    GetComponent<Animator>().SetBool(mTrackableBehaviour.TrackableName, true); //la imagen it es la que realiza la animación correspondiente
                    GetComponent<Animator>().SetBool("play", true);
                    foreach (Renderer component in rendererComponentsAni)
                    {
                        component.enabled = true;
                    }
                }

            }


            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {

            // Clearing this stops the Update check from matching this target again. Another
            // target's loss leaves the recognised name in place.
            if (ModeloVista.instance.iTReconocido == mTrackableBehaviour.TrackableName)
            {
                ModeloVista.instance.iTReconocido = null;
            }
            // Includes inactive children, so everything under the target is hidden.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            //Textos y cartel aparecen según estos parámetros
            animatorControllerCanvasAnimaciones.SetBool("buscando", true);
            animatorControllerCanvasAnimaciones.SetBool("replay", false);
            GetComponent<Animator>().SetBool(mTrackableBehaviour.TrackableName, false);
            GetComponent<Animator>().SetBool("play", false);
            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
    }
}
