/*
 * Runs a repeatable conversation with a collider tagged Player inside this object's 2D trigger,
 * typed letter by letter into a panel while the game is paused. Update maps each Space press to
 * start, finish-typing or advance. SiguienteLineaDialogo steps IndiceLinea, and FinalizarDialogo
 * restores time and audio. The first run shows lineasDialogoTipo1, and later runs show
 * lineasDialogoTipo2 when it has lines. The marker reappears afterwards so the player can talk
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Dialogo2Respuestas : MonoBehaviour
{
    public AudioSource Clip;
    public AudioSource AudioFondo;

    [SerializeField]
    private GameObject MarcadorDialogo;
    [SerializeField]
    private GameObject PanelDialogo;
    [SerializeField]
    public TMP_Text textoDialogo;
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo1;
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo2;
    
    [SerializeField]
    private GameObject objetoADestruir;  // El objeto que será destruido
    
    public bool JugadorEnRango;
    public bool DialogoIniciado;
    public int IndiceLinea;
    public float TiempoDeEscritura = 0.05f;
    public bool LineasTipo1Completadas;

    void Start()
    {
        LineasTipo1Completadas = false;
    }

    void Update()
    {
        // No enabled flag is checked, so every press in range with no dialogue open starts a new
        // run.
        if (JugadorEnRango && Input.GetKeyDown(KeyCode.Space))
        {
            if (!DialogoIniciado)
            {
                IniciarDialogo();
            }
            else
            {
                if (textoDialogo.text == ObtenerLineaActual())
                {
                    SiguienteLineaDialogo();
                }
                else
                {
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
            // The index is not bounds-checked, so the first run needs lineasDialogoTipo1 to hold
            // at least one line, because IniciarDialogo reads index 0.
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
        // Resetting to 0 here, not in FinalizarDialogo, is what lets a later run start at the top
        // of lineasDialogoTipo2.
        IndiceLinea = 0;
        Time.timeScale = 0f;
        StartCoroutine(MostrarLinea());
        Clip.Play();
        AudioFondo.Stop();
    }

    void SiguienteLineaDialogo()
    {
        IndiceLinea++;
        if (LineasTipo1Completadas)
        {
            // Example with three lines in lineasDialogoTipo2: indices 0, 1 and 2 are shown, and
            // the press after index 2 gives 3, which ends the run.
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
                // The flag stays true afterwards, so a later run reads lineasDialogoTipo2 starting
                // from index 0; with lineasDialogoTipo2 empty, later runs read lineasDialogoTipo1.
                LineasTipo1Completadas = lineasDialogoTipo2.Length > 0;
                FinalizarDialogo();
            }
        }
    }

    void FinalizarDialogo()
    {
        DialogoIniciado = false;
        PanelDialogo.SetActive(false);
        // The marker is shown again because JugadorEnRango is still true here and Space can start
        // another run.
        MarcadorDialogo.SetActive(true);
        Time.timeScale = 1f;
        Clip.Stop();
        AudioFondo.Play();

        // Destruir el objeto si está asignado
        if (objetoADestruir != null)
        {
            Destroy(objetoADestruir);
            // Destroy is deferred to the end of the frame, so name can still be read.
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
            JugadorEnRango = true;
            MarcadorDialogo.SetActive(true);
            Debug.Log("Se puede iniciar una conversación");
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            JugadorEnRango = false;
            MarcadorDialogo.SetActive(false);
            Debug.Log("No puede iniciar una conversación");
        }
    }
}
