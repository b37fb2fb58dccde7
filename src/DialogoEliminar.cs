/*
 * Runs a one-time conversation that a collider tagged Player starts with Space inside this
 * object's 2D trigger, typing lineasDialogoTipo1 and then lineasDialogoTipo2 into a panel while
 * the game is paused. When it ends, every object in objetosAEliminar is destroyed. Update turns
 * each press into start, finish-typing or advance, and SiguienteLineaDialogo moves IndiceLinea
 * across the arrays. MostrarLinea itself calls FinalizarDialogo once the last line of
 * lineasDialogoTipo2 has been typed in full. If dialogosActivados starts false, Start destroys the
 * objects right away.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;
using System;

public class DialogoEliminar : MonoBehaviour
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
    
    // Array para almacenar múltiples objetos a eliminar
    [SerializeField, FormerlySerializedAs("objetoACrear")]
    private GameObject[] objetosAEliminar;
    
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo1;
    [SerializeField, TextArea(4, 6)]
    private string[] lineasDialogoTipo2;
    
    private bool JugadorEnRango;
    private bool DialogoIniciado;
    private int IndiceLinea;
    /// <summary>
    /// Real seconds between letters; a 30-letter line takes 1.5 seconds.
    /// </summary>
    private float TiempoDeEscritura = 0.05f;
    private bool LineasTipo1Completadas;

    void Start()
    {
        LineasTipo1Completadas = false;
        
        // Verificar la variable booleana al iniciar y eliminar los objetos si es necesario
        if (!dialogosActivados)
        {
            EliminarObjetos();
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

    /// <summary>
    /// An out-of-range IndiceLinea logs an error and returns an empty string instead of throwing,
    /// so MostrarLinea types nothing and Update sees a finished line.
    /// </summary>
    private string ObtenerLineaActual()
    {
        if (LineasTipo1Completadas)
        {
            if (IndiceLinea < lineasDialogoTipo2.Length)
            {
                return lineasDialogoTipo2[IndiceLinea];
            }
            else
            {
                Debug.LogError("¡Índice fuera de los límites de lineasDialogoTipo2!");
                return "";
            }
        }
        else
        {
            if (IndiceLinea < lineasDialogoTipo1.Length)
            {
                return lineasDialogoTipo1[IndiceLinea];
            }
            else
            {
                Debug.LogError("¡Índice fuera de los límites de lineasDialogoTipo1!");
                return "";
            }
        }
    }

    void IniciarDialogo()
    {
        DialogoIniciado = true;
        PanelDialogo.SetActive(true);
        MarcadorDialogo.SetActive(false);
        IndiceLinea = 0;
        // Pauses scaled time; the real-time waits in MostrarLinea keep the typing going.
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
                // With an empty lineasDialogoTipo2, ObtenerLineaActual logs an error and returns
                // an empty string. The next press then raises IndiceLinea to 1, and
                // SiguienteLineaDialogo ends the dialogue.
                LineasTipo1Completadas = true;
                IndiceLinea = 0;
                StartCoroutine(MostrarLinea());
            }
        }
    }

    void FinalizarDialogo()
    {
        DialogoIniciado = false;
        PanelDialogo.SetActive(false);
        MarcadorDialogo.SetActive(false);
        Time.timeScale = 1f;
        // Once false, Update ignores Space and OnTriggerEnter2D hides the marker; nothing in this
        // class sets it back.
        dialogosActivados = false;
        // Eliminar los objetos asignados al terminar el diálogo
        EliminarObjetos();
        Clip.Stop();
        AudioFondo.Play();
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

        // Si es la última línea de lineasDialogoTipo2, finaliza el diálogo
        if (LineasTipo1Completadas && IndiceLinea == lineasDialogoTipo2.Length - 1)
        {
            // Trace with three lines in lineasDialogoTipo2: after index 2 finishes typing, 2 == 3
            // - 1 ends the dialogue with no further press. A press during typing stops this
            // coroutine before the check, and the next press then gives index 3, so
            // SiguienteLineaDialogo ends it instead.
            FinalizarDialogo();
        }
    }

    // Método para eliminar los objetos asignados en el array
    void EliminarObjetos()
    {
        // A null or empty array only logs a warning; null entries are skipped with a warning so
        // the rest are still destroyed.
        if (objetosAEliminar != null && objetosAEliminar.Length > 0)
        {
            foreach (GameObject objeto in objetosAEliminar)
            {
                if (objeto != null)
                {
                    Destroy(objeto);
                    // Destroy is deferred to the end of the frame, so name is still readable after
                    // the call.
                    Debug.Log("Eliminando objeto: " + objeto.name);
                }
                else
                {
                    Debug.LogWarning("¡Uno de los objetos asignados para eliminar al finalizar el diálogo es nulo!");
                }
            }
        }
        else
        {
            Debug.LogWarning("¡No se ha asignado ningún objeto para eliminar al finalizar el diálogo!");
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
