/*
 * Runs a quiz dialogue for a trigger zone: with the player inside, Space opens the panel, pauses
 * time, swaps background audio for Clip, and MostrarLinea types each line letter by letter. The
 * last line reveals three answer buttons, and only botonRespuestaCorrecta moves past it, which
 * closes the panel, turns further dialogues off and can destroy one object and activate another. A
 * wrong answer only logs, leaving the panel open and time stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;

public class DialogoPreguntas2 : MonoBehaviour
{
    public AudioSource Clip;
    public AudioSource AudioFondo;
    [SerializeField] private GameObject MarcadorDialogo;
    [SerializeField] private GameObject PanelDialogo;
    [SerializeField] private TMP_Text textoDialogo;
    /// <summary>
    /// Needs at least one line, since starting reads the entry at index 0.
    /// </summary>
    [SerializeField, TextArea(4, 6)] private string[] lineasDialogo;

    [SerializeField] private Button botonRespuesta1;
    [SerializeField] private Button botonRespuesta2;
    [SerializeField] private Button botonRespuesta3;

    [SerializeField] private bool destruirObjeto;
    [SerializeField] private bool activarObjeto;
    [SerializeField] private GameObject objetoADestruir;
    [SerializeField] private GameObject objetoActivar;
    public Button botonRespuestaCorrecta;
    /// <summary>
    /// Once false, entering the trigger no longer sets JugadorEnRango, so this dialogue can't be
    /// started again.
    /// </summary>
    [SerializeField] private bool dialogosActivados = true;

    private bool JugadorEnRango;
    private bool DialogoIniciado;
    private bool PanelAbierto;
    private int IndiceLinea;

    /// <summary>
    /// Seconds of real time between letters, so typing keeps going while timeScale is 0.
    /// </summary>
    private float TiempoDeEscritura = 0.05f;

    void Start()
    {
        // Suscribir el evento OnClick de los botones para seleccionar las respuestas
        botonRespuesta1.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta1));
        botonRespuesta2.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta2));
        botonRespuesta3.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta3));
    }

    private void Update()
    {
        // PanelAbierto is true from IniciarDialogo until FinalizarDialogo completes, so while the
        // panel is open this block does not run and lines are advanced by MostrarLinea's own Space
        // loop.
        if (JugadorEnRango && Input.GetKeyDown(KeyCode.Space) && !PanelAbierto && dialogosActivados)
        {
            if (!DialogoIniciado)
            {
                IniciarDialogo();
            }
            else if (textoDialogo.text == ObtenerLineaActual())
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

    private string ObtenerLineaActual()
    {
        return lineasDialogo[IndiceLinea];
    }

    private void IniciarDialogo()
    {
        DialogoIniciado = true;
        PanelDialogo.SetActive(true);
        MarcadorDialogo.SetActive(false);
        IndiceLinea = 0;
        // Stops scaled time; MostrarLinea waits with WaitForSecondsRealtime and per-frame yields,
        // which still run.
        Time.timeScale = 0f;

        StartCoroutine(MostrarLinea());
        PanelAbierto = true;
        Clip.Play();
        AudioFondo.Stop();
    }

    private void SiguienteLineaDialogo()
    {
        IndiceLinea++;
        // Stepping past the last entry ends the dialogue; with three lines, index 2 plus one is 3,
        // which calls FinalizarDialogo.
        if (IndiceLinea < lineasDialogo.Length)
        {
            StartCoroutine(MostrarLinea());
        }
        else
        {
            FinalizarDialogo();
        }
    }

    private void FinalizarDialogo()


    {
        
            // Checks activeSelf of the correct button, which MostrarLinea turned on at the last
            // line; if it is inactive or unset, the method returns before closing anything.
            if (botonRespuestaCorrecta != null && botonRespuestaCorrecta.gameObject.activeSelf)
            {
                Debug.Log("Respuesta Correcta");
                botonRespuesta1.gameObject.SetActive(false);
                botonRespuesta2.gameObject.SetActive(false);
                botonRespuesta3.gameObject.SetActive(false);

                // Blocks the Space check in Update and the range flag in OnTriggerEnter2D from now
                // on.
                dialogosActivados = false; // Desactivar los diálogos
            // Si la respuesta es correcta, destruimos el objeto si la opción es activada
            if (destruirObjeto && objetoADestruir != null)
            {
                Destroy(objetoADestruir);

            }

            // Si la respuesta es correcta, activamos el objeto si la opción es activada
            if (activarObjeto && objetoActivar != null)
            {
                objetoActivar.SetActive(true);
            }
        }
            else
            {
                Debug.Log("Respuesta Incorrecta");
                return; // Si la respuesta es incorrecta, no cerramos el panel y no avanzamos
            }

            // Finaliza el diálogo solo si la respuesta es correcta

        DialogoIniciado = false;
            PanelDialogo.SetActive(false);
            MarcadorDialogo.SetActive(false);
            Time.timeScale = 1f;
            PanelAbierto = false;
        Clip.Stop();
        AudioFondo.Play();

        
    }


        private IEnumerator MostrarLinea()
    {
        // Clears the text first so a restarted line doesn't append to old letters.
        textoDialogo.text = string.Empty;
        foreach (char letra in ObtenerLineaActual())
        {
            textoDialogo.text += letra;
            yield return new WaitForSecondsRealtime(TiempoDeEscritura);
        }

        if (IndiceLinea == lineasDialogo.Length - 1)
        {
            botonRespuesta1.gameObject.SetActive(true);
            botonRespuesta2.gameObject.SetActive(true);
            botonRespuesta3.gameObject.SetActive(true);
            // Only the answer buttons close the dialogue; Space here does not.
            yield break;
        }

        if (IndiceLinea == lineasDialogo.Length - 1 && !botonRespuesta1.gameObject.activeSelf)
        {
            FinalizarDialogo();
            yield break;
        }

        // Polls for Space once per frame after the line is fully typed, then starts the next line
        // and ends this coroutine.
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                SiguienteLineaDialogo();
                break;
            }
            yield return null; // Permite que Unity ignore el Time.timeScale
        }
    }

    private void SeleccionarRespuesta(Button boton)
    {
        // Compares button references, so the correct answer is whichever of the three is assigned
        // to botonRespuestaCorrecta.
        if (boton == botonRespuestaCorrecta)
        {
            // When the buttons are shown on the last line, this moves the index past the end, so
            // SiguienteLineaDialogo calls FinalizarDialogo.
            SiguienteLineaDialogo();  // Si la respuesta es correcta, avanzamos
        }
        else
        {
            Debug.Log("Respuesta Incorrecta"); // Si es incorrecta, no avanzamos el diálogo
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (dialogosActivados)
            {
                JugadorEnRango = true;
                MarcadorDialogo.SetActive(true);
                Debug.Log("Se puede iniciar una conversacion");
            }
            else
            {
                Debug.Log("Los diálogos están desactivados");
                MarcadorDialogo.SetActive(false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Leaving always clears the flag and hides the marker, whether or not dialogues are
            // on.
            JugadorEnRango = false;
            MarcadorDialogo.SetActive(false);
            Debug.Log("No puede iniciar una conversacion");
        }
    }
}
