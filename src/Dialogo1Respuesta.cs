/*
 * Runs a conversation that a collider tagged Player starts by pressing Space inside this object's
 * 2D trigger. The lines of lineasDialogoTipo1 and then those of lineasDialogoTipo2 are typed
 * letter by letter into one panel. The trigger callbacks set JugadorEnRango, and Update turns each
 * press into start, finish-typing or advance. SiguienteLineaDialogo moves IndiceLinea through both
 * arrays before FinalizarDialogo closes the panel. While the panel is open the game is paused and
 * Clip replaces the background audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Dialogo1Respuesta : MonoBehaviour
{
    public AudioSource Clip;
    public AudioSource AudioFondo;

    [SerializeField]
    private GameObject MarcadorDialogo;
    [SerializeField]
    private GameObject PanelDialogo;
    [SerializeField]
    private TMP_Text textoDialogo;
    [SerializeField]
    private bool dialogosActivados = true;
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo1;
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo2;

    [SerializeField]
    private GameObject objetoADestruir;  // El objeto que será destruido

    private bool JugadorEnRango;
    private bool DialogoIniciado;
    private int IndiceLinea;
    /// <summary>
    /// Real seconds between letters: a 40-character line takes 40 × 0.05 = 2 seconds to type.
    /// </summary>
    private float TiempoDeEscritura = 0.05f;
    private bool LineasTipo1Completadas;

    void Start()
    {
        LineasTipo1Completadas = false;
    }

    void Update()
    {
        if (JugadorEnRango && Input.GetKeyDown(KeyCode.Space) && dialogosActivados)
        {
            if (!DialogoIniciado)
            {
                IniciarDialogo();
            }
            else
            {
                // The shown text equals the full line only after MostrarLinea has typed every
                // letter, so an early press completes the line and a later press advances.
                if (textoDialogo.text == ObtenerLineaActual())
                {
                    SiguienteLineaDialogo();
                }
                else
                {
                    // The typing coroutine is stopped first so it cannot append more letters after
                    // the full line is written.
                    StopAllCoroutines();
                    textoDialogo.text = ObtenerLineaActual();
                }
            }
        }
    }

    private string ObtenerLineaActual()
    {
        if (!LineasTipo1Completadas)
        {
            // The index is not bounds-checked, so lineasDialogoTipo1 needs at least one line,
            // since IniciarDialogo reads index 0 through MostrarLinea.
            return lineasDialogoTipo1[IndiceLinea];
        }
        else
        {
            return lineasDialogoTipo2[IndiceLinea];
        }
    }

    void IniciarDialogo()
    {
        DialogoIniciado = true;
        PanelDialogo.SetActive(true);
        MarcadorDialogo.SetActive(false);
        IndiceLinea = 0;
        // A timeScale of 0 freezes scaled time for the whole game; MostrarLinea waits with
        // WaitForSecondsRealtime, so typing still runs while paused.
        Time.timeScale = 0f;
        StartCoroutine(MostrarLinea());
        Clip.Play();
        AudioFondo.Stop();
    }

    void SiguienteLineaDialogo()
    {
        // Example with two lines in each array: presses move index 0 to 1, then 2 switches to
        // lineasDialogoTipo2 at 0, then 1, and 2 there ends the dialogue.
        IndiceLinea++;
        if (LineasTipo1Completadas)
        {
            if (IndiceLinea < lineasDialogoTipo2.Length)
            {
                StartCoroutine(MostrarLinea());
            }
            else
            {
                FinalizarDialogo();
            }
        }
        else
        {
            if (IndiceLinea < lineasDialogoTipo1.Length)
            {
                StartCoroutine(MostrarLinea());
            }
            else
            {
                // Moves to the second array without closing the panel; an empty lineasDialogoTipo2
                // ends the dialogue here.
                LineasTipo1Completadas = true;
                IndiceLinea = 0;
                if (IndiceLinea < lineasDialogoTipo2.Length)
                {
                    StartCoroutine(MostrarLinea());
                }
                else
                {
                    FinalizarDialogo();
                }
            }
        }
    }

    void FinalizarDialogo()
    {
        DialogoIniciado = false;
        PanelDialogo.SetActive(false);
        MarcadorDialogo.SetActive(false);
        Time.timeScale = 1f;
        // Nothing in this class sets it back to true, so Update and OnTriggerEnter2D ignore the
        // player afterwards.
        dialogosActivados = false;
        Clip.Stop();
        AudioFondo.Play();

        // Destruir el objeto si está asignado
        if (objetoADestruir != null)
        {
            Destroy(objetoADestruir);
            // Destroy takes effect at the end of the frame, so the name can still be read here.
            Debug.Log("Objeto destruido al finalizar el diálogo: " + objetoADestruir.name);
        }
    }

    IEnumerator MostrarLinea()
    {
        textoDialogo.text = string.Empty;

        string lineaActual = ObtenerLineaActual();

        foreach (char letra in lineaActual)
        {
            textoDialogo.text += letra;
            yield return new WaitForSecondsRealtime(TiempoDeEscritura);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (dialogosActivados)
            {
                JugadorEnRango = true;
                MarcadorDialogo.SetActive(true);
                PanelDialogo.SetActive(false);
                Debug.Log("Se puede iniciar una conversacion");
            }
            else
            {
                Debug.Log("Los diálogos están desactivados"); 
                MarcadorDialogo.SetActive(false);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            JugadorEnRango = false;
            MarcadorDialogo.SetActive(false);
            Debug.Log("No puede iniciar una conversacion");
        }
    }
}
