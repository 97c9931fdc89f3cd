using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/**
 * Controlador del panel de narración, que muestra los botones de interacción y
 * controla los paneles según las interacciones con el usuario. Permite ir avanzando
 * y retrocediendo en la lectura de la narración. '
 */ 
public class controladorCanvasNarracion : MonoBehaviour{
	
	//Componentes del canvas para realizar las interacciones
	private Button btnPlay, btnPausa, btnStop, btnSiguiente, btnAnterior;
	private AudioSource audioPag; //audio de la página
	private Animator animatorControllerCanvasNarracion; //animación de la chica y play/pause
	
	/**
	 * Función predeterminada que obtiene los componentes con las que se interactuará. Es
	 * llamada antes de la función Start o cualquier inicialización.
	 */ 
	void Awake () {
		btnPlay = transform.FindChild("btnPlay").gameObject.GetComponent<Button>();
		btnPausa = transform.FindChild("btnPausa").gameObject.GetComponent<Button>();
		btnStop = transform.FindChild("btnStop").gameObject.GetComponent<Button>();
		btnSiguiente = transform.FindChild("btnSiguiente").gameObject.GetComponent<Button>();
		btnAnterior = transform.FindChild("btnAnterior").gameObject.GetComponent<Button>();
		audioPag = transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>();
		animatorControllerCanvasNarracion = this.GetComponent<Animator>();
	}
	
	/**
	 * Función predeterminada que es llamada para inicializar las variables antes
	 * de la primera función Update(). Pasa el índice de contenido actual como pagina
	 * que se está mostrando para ser mostrada. 
	 */ 
	void Start () {
		// The panel opens on the page already selected in ModeloVista, and narration starts
		// immediately.
		cargarScriptYAudio(ModeloVista.instance.paginaActual);
	}
	
	/**
	 * Función predeterminada que es llamada con cada frame, en este caso se utiliza
	 * para gestionar la activación y desactivación de los botones dependiendo de la
	 * acción que se está realizando, además de los eventos producidos por los botones
	 * Play o Pause.
	 */ 
	void Update () {
		//si el botón de pausa está visible y el audio ya no se reproduce, se muestra de nuevo el botón play
		//junto con los botones siguiente y anterior
		if(btnPausa.IsActive() && !transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().isPlaying){
			btnPausa.gameObject.SetActive(false);
			btnPlay.gameObject.SetActive(true);
			btnSiguiente.gameObject.SetActive(true);
			btnAnterior.gameObject.SetActive(true);
			animatorControllerCanvasNarracion.SetBool("MiraChica", true);
			//Se activa la vista de reconocimiento para poder realizar nuevas interacciones externas
			if(ModeloVista.instance.desactivarReconocimiento == true){
				ModeloVista.instance.desactivarReconocimiento = false;
			}
		}
		//si el audio se está reproduciendo y el botón play está activado se cambian de nuevo los botones
		if (transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().isPlaying && btnPlay.IsActive()) {
			btnPausa.gameObject.SetActive(true);
			btnPlay.gameObject.SetActive(false);
		} 
	}
		
	/**
	 * Función llamada para cargar un sprite y registrar cada contenido (audio y texto de la narración)
	 * con el código de su página para poder mostrarlo. 
	 * @param int i Lugar de la lista en el que se encuentra la página que se quiere mostrar.
	 */ 	
	private void cargarScriptYAudio(int i) {
		//se desactiva la vista de reconocimiento para la gestión de los botones externos e internos
		ModeloVista.instance.desactivarReconocimiento = true;
		//se detienen las animaciones de la chica y de la vista ampliada al cambiar de página
		animatorControllerCanvasNarracion.SetBool("MiraChica", false);
		animatorControllerCanvasNarracion.SetBool("MiraGrande", false);
		
		//carga el sprite de la página pasada por parámetro
		ModeloVista.instance.cargarSprite("spritesimgpag/"+ModeloVista.instance.listaPaginas[i]);
		// Next and previous are hidden while the new page narrates. Update shows them again once
		// the clip stops.
		btnSiguiente.gameObject.SetActive(false);
		btnAnterior.gameObject.SetActive(false);
		//carga el audio de la página
		audioPag.clip = Resources.Load ("audios/narracion/" + ModeloVista.instance.listaPaginas[i]) as AudioClip;
		audioPag.enabled = true;
		//el audio de la página empieza a reproducirse en cuanto se carga
		if (!audioPag.isPlaying){
			audioPag.Play ();
		}
	}
	
	/**
	 * Función llamada por el evento clic del botón siguiente, que realiza la acción
	 * de pasar al siguiente contenido disponible o deshabilita el botón siguiente
	 * en caso de no haber ninguno más.
	 */ 
	public void botonSiguiente() {
		// The index only advances while a later page exists. On the last page the button stays
		// visible but becomes non-interactable.
		if(ModeloVista.instance.paginaActual + 1 < ModeloVista.instance.listaPaginas.Count){
			ModeloVista.instance.paginaActual ++;
			cargarScriptYAudio(ModeloVista.instance.paginaActual);
			// Leaving a page by moving forward means a previous page now exists. This re-enables
			// previous in case an earlier press at page 0 disabled it.
			btnAnterior.gameObject.GetComponent<Button>().interactable = true;
		} else{
			btnSiguiente.gameObject.GetComponent<Button>().interactable = false;
		}	
	}
	
	/**
	 * Función llamada por el evento clic del botón anterior, que realiza la acción
	 * de pasar al contenido anterior disponible o deshabilita el botón anterior
	 * en caso de no haber ninguno.
	 */ 	
	public void botonAnterior() {
		// The index never goes below zero. At page 0 the press only disables the button.
		if(ModeloVista.instance.paginaActual > 0){
			ModeloVista.instance.paginaActual --;
			cargarScriptYAudio(ModeloVista.instance.paginaActual);
			// Moving back always leaves a later page, so next is enabled again.
			btnSiguiente.gameObject.GetComponent<Button>().interactable = true;
		} else{
			btnAnterior.gameObject.GetComponent<Button>().interactable = false;
		}
	}
		
	/**
	 * Función llamada por el evento clic del botón play que reproduce el audio y muestra
	 * el botón pausa para que se pueda pausar en cualquier momento. 
	 * A su vez se desactivan los botones de siguiente y anterior mientras se reproduce 
	 * y se vuelve a desactivar la vista de reconocimiento.
	 */
	public void botonPlay() {
		btnPausa.gameObject.SetActive(true);
		btnPlay.gameObject.SetActive(false);
		btnSiguiente.gameObject.SetActive(false);
		btnAnterior.gameObject.SetActive(false);
		
		// Play resumes from the paused position. After Stop it starts from the beginning.
		transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().Play();
		animatorControllerCanvasNarracion.SetBool("MiraChica", false);
		
		//no debe haber interaccion con botones externos mientras se reproduce el audio
		if(ModeloVista.instance.desactivarReconocimiento == false){
			ModeloVista.instance.desactivarReconocimiento = true;
		}
	}
	
	/**
	 * Función llamada por el evento clic del botón pausa que pausa el audio y muestra
	 * el botón play para poder reanudarlo en cualquier momento. Además se vuelven a activar
	 * los botones siguiente y anterior y se permite el reconocimiento.
	 */
	public void botonPausa() {
		btnPausa.gameObject.SetActive(false);
		btnPlay.gameObject.SetActive(true);
		btnSiguiente.gameObject.SetActive(true);
		btnAnterior.gameObject.SetActive(true);
		
		// The clip is paused, not stopped, so botonPlay resumes where it left off.
		transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().Pause();
		animatorControllerCanvasNarracion.SetBool("MiraChica", true);
		
		//se reactiva el reconocimiento para poder realizar acciones de botones externos
		if(ModeloVista.instance.desactivarReconocimiento == true){
			ModeloVista.instance.desactivarReconocimiento = false;
		}
	}
	
	/**
	 * Función llamada por el evento clic del botón stop que muestra el botón play 
	 * para que se pueda volver a reproducir desde el principio el audio en cualquier momento. 
	 * Además se vuelven a activar los botones siguiente y anterior y se permite el reconocimiento.
	 */
	public void botonStop() {
		// While audio plays, the pause button is showing. The Update check then turns pause back
		// into play on the next frame, because isPlaying is now false.
		if (transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().isPlaying) {
			transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().Stop();
			animatorControllerCanvasNarracion.SetBool("MiraChica", true);
			btnSiguiente.gameObject.SetActive(true);
			btnAnterior.gameObject.SetActive(true);
		} else {
			// Stop when not playing also rewinds a paused clip. The buttons are swapped here
			// directly because Update only reacts while pause is active.
			transform.FindChild("ImgPag").gameObject.GetComponent<AudioSource>().Stop();
			animatorControllerCanvasNarracion.SetBool("MiraChica", true);
			btnPausa.gameObject.SetActive(false);
			btnPlay.gameObject.SetActive(true);
		}
		
		//se reactiva el reconocimiento para poder realizar acciones de botones externos
		if(ModeloVista.instance.desactivarReconocimiento == true){
			ModeloVista.instance.desactivarReconocimiento = false;
		}
	}
}
