/*
 * Runs a one-time conversation that a collider tagged Player starts with Space inside this
 * object's 2D trigger, typing lineasDialogoTipo1 and then lineasDialogoTipo2 into one panel while
 * the game is paused. Update turns each press into start, finish-typing or advance.
 * SiguienteLineaDialogo carries IndiceLinea across both arrays before calling FinalizarDialogo,
 * which activates the objects in objetosAMostrarAlFinalizar and destroys
 * objetoADestruirAlFinalizar. If dialogosActivados is off from the start, Start activates the
 * objects at once and nothing in this class opens the conversation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogoCrear : MonoBehaviour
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
    private GameObject objetoADestruirAlFinalizar;  // Objeto que se destruirá
    
    [SerializeField]
    private GameObject[] objetosAMostrarAlFinalizar;  // Array de objetos ocultos que se mostrarán al finalizar el diálogo

    private bool JugadorEnRango;
    private bool DialogoIniciado;
    private int IndiceLinea;
    /// <summary>
    /// Real seconds per letter: a 20-letter line types in 20 × 0.05 = 1 second.
    /// </summary>
    private float TiempoDeEscritura = 0.05f;
    private bool LineasTipo1Completadas;

    void Start()
    {
        LineasTipo1Completadas = false;

        // Verificar si los diálogos están desactivados al iniciar y mostrar los objetos directamente
        if (!dialogosActivados)
        {
            MostrarObjetos();
        }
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
                // The texts are equal only after MostrarLinea has typed the last letter. A press
                // before that stops the coroutine and shows the full line, so two quick presses
                // skip the typing and then advance.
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
        // Pauses scaled time; typing keeps going because MostrarLinea waits in real time.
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
                // Switches to the second array in the same open panel; an empty lineasDialogoTipo2
                // ends the dialogue on this same press.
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
        // Once false, OnTriggerEnter2D hides the marker and Update ignores Space, so this
        // conversation runs once.
        dialogosActivados = false;
        Clip.Stop();
        AudioFondo.Play();

        // Mostrar los objetos asignados al finalizar el diálogo
        MostrarObjetos();

        // Destruir el objeto si está asignado
        if (objetoADestruirAlFinalizar != null)
        {
            // Destroying this after MostrarObjetos also removes any shown object that is its
            // child, since Destroy takes a GameObject's children with it.
            Destroy(objetoADestruirAlFinalizar);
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

    void MostrarObjetos()
    {
        // A null or empty array only logs a warning. Null entries inside the array are skipped one
        // by one with a warning, so the other objects still appear.
        if (objetosAMostrarAlFinalizar != null && objetosAMostrarAlFinalizar.Length > 0)
        {
            foreach (GameObject objeto in objetosAMostrarAlFinalizar)
            {
                if (objeto != null)
                {
                    // SetActive(true) on an object whose parent is inactive leaves it hidden in
                    // the scene until the parent is activated too.
                    objeto.SetActive(true);
                    Debug.Log("Mostrando objeto oculto: " + objeto.name);
                }
                else
                {
                    Debug.LogWarning("¡Uno de los objetos asignados para mostrar al finalizar el diálogo es nulo!");
                }
            }
        }
        else
        {
            Debug.LogWarning("¡No se ha asignado ningún objeto para mostrar al finalizar el diálogo!");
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
                // Hides the panel on entering, so it starts closed whenever the player arrives
                // while dialogues are still enabled.
                PanelDialogo.SetActive(false);
                Debug.Log("Se puede iniciar una conversación");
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
            Debug.Log("No se puede iniciar una conversación");
        }
    }
}
