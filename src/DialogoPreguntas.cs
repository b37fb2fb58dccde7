using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Typed dialogue ending in a three-button question; it closes only after the correct button is
/// chosen, then activates objetoActivar.
/// </summary>
public class DialogoPreguntas : MonoBehaviour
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
    private string[] lineasDialogo;
    [SerializeField]
    private Button botonRespuesta1;
    [SerializeField]
    private Button botonRespuesta2;
    [SerializeField]
    private Button botonRespuesta3;
    public Button botonRespuestaCorrecta;
    public GameObject objetoActivar;
    public TMP_Text textoObjeto;
    private bool JugadorEnRango;
    private bool DialogoIniciado;
    /// <summary>
    /// While this is true, Update ignores Space, and the MostrarLinea coroutine waits for the key
    /// itself.
    /// </summary>
    private bool PanelAbierto;
    private int IndiceLinea;
    private float TiempoDeEscritura = 0.05f;

    void Start()
    {
        // Each lambda passes its own button, so SeleccionarRespuesta can compare it by reference
        // with botonRespuestaCorrecta.
        botonRespuesta1.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta1));
        botonRespuesta2.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta2));
        botonRespuesta3.onClick.AddListener(() => SeleccionarRespuesta(botonRespuesta3));
    }

    void Update()
    {
        // PanelAbierto is set in IniciarDialogo, so after opening, only the coroutine and the
        // buttons move the dialogue forward.
        if (JugadorEnRango && Input.GetKeyDown(KeyCode.Space) && !PanelAbierto)
        {
            if (dialogosActivados) {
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
    }

    private string ObtenerLineaActual()
    {
        // Throws if lineasDialogo is empty or the index is past its end.
        return lineasDialogo[IndiceLinea];
    }

    void IniciarDialogo()
    {
        DialogoIniciado = true;
        PanelDialogo.SetActive(true);
        MarcadorDialogo.SetActive(false);
        IndiceLinea = 0;
        Time.timeScale = 0f;
        StartCoroutine(MostrarLinea());
        PanelAbierto = true;
        Clip.Play();
        AudioFondo.Stop();
    }

    void SiguienteLineaDialogo()
    {
        IndiceLinea++;
        if (IndiceLinea < lineasDialogo.Length)
        {
            StartCoroutine(MostrarLinea());
        }
        else
        {
            FinalizarDialogo();
        }
    }

    void FinalizarDialogo()
    {
        // Verifica si la respuesta seleccionada fue la correcta
        if (botonRespuestaCorrecta != null && botonRespuestaCorrecta.gameObject.activeSelf)
        {
            // El diálogo se ha completado con la respuesta correcta
            Debug.Log("Respuesta Correcta");
            botonRespuesta1.gameObject.SetActive(false);
            botonRespuesta2.gameObject.SetActive(false);
            botonRespuesta3.gameObject.SetActive(false);
            objetoActivar.SetActive(true);
            textoObjeto.text = textoObjeto.GetComponent<TextMeshProUGUI>().text;
            dialogosActivados = false;
        }
        else
        {
            // El diálogo ha fallado por no seleccionar la respuesta correcta
            Debug.Log("Respuesta Incorrecta");
            // Leaves DialogoIniciado, PanelAbierto and timeScale as they are, so the player stays
            // in the dialogue.
            return;
        }

        DialogoIniciado = false;
        PanelDialogo.SetActive(false);
        MarcadorDialogo.SetActive(false);
        Time.timeScale = 1f;
        PanelAbierto = false;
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

        // Mostrar los botones de respuesta una vez se haya cargado la línea de diálogo final
        if (IndiceLinea == lineasDialogo.Length - 1)
        {
            botonRespuesta1.gameObject.SetActive(true);
            botonRespuesta2.gameObject.SetActive(true);
            botonRespuesta3.gameObject.SetActive(true);
        }

        // activeSelf is true right after SetActive(true), even under an inactive parent, so this
        // branch is not taken.
        if (IndiceLinea == lineasDialogo.Length - 1 && !botonRespuesta1.gameObject.activeSelf)
        { 
            // Si se muestra la última línea de diálogo sin opciones de respuesta, finalizar el diálogo automáticamente
            FinalizarDialogo();
        }
        else if (IndiceLinea < lineasDialogo.Length - 1)
        {
            // Lines before the last wait for Space; on the last line only the answer buttons go on.
            // Esperar a que se presione la tecla Space después de mostrar la línea de diálogo
            while (!Input.GetKeyDown(KeyCode.Space))
            {
                yield return null;
            }
            // Pasar a la siguiente línea de diálogo después de presionar la tecla Space
            SiguienteLineaDialogo();
        }
        
    }

    void SeleccionarRespuesta(Button boton)
    {
        if (boton == botonRespuestaCorrecta)
        {
            // El jugador ha seleccionado la respuesta correcta
            // El diálogo continúa con la siguiente línea sin finalizarlo
            SiguienteLineaDialogo();
        }
        else
        {
            // El jugador ha seleccionado una respuesta incorrecta
            Debug.Log("Respuesta Incorrecta");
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
            // Leaving the trigger hides the object that the correct answer revealed.
            objetoActivar.SetActive(false);
        }
    }
}
