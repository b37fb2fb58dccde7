/*
 * Quest giver plus item counter. Inside its trigger, Space starts a letter-by-letter dialogue with
 * time paused, and the last line shows accept and exit buttons. Accepting activates every object
 * in objetosMision and closes the dialogue, while exiting closes it and resets all quest state. X
 * collects the current collectible reported by ObjetoRecolectable, and reaching
 * cantidadObjetosRequeridos destroys objetoAEliminar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mision : MonoBehaviour
{
    public AudioSource Clip;
    public AudioSource AudioFondo;
    [SerializeField] private GameObject MarcadorDialogo;
    [SerializeField] private GameObject PanelDialogo;
    [SerializeField] private TMP_Text textoDialogo;
    [SerializeField, TextArea(4, 6)] private string[] lineasDialogo;
    [SerializeField] private Button botonAceptarMision;
    [SerializeField] private Button botonSalir;

    [SerializeField] private GameObject objetoAEliminar; // Objeto a eliminar al completar la misión

    /// <summary>
    /// The count only reaches this when at least this many distinct listed objects are collected,
    /// since each one is hidden once counted.
    /// </summary>
    public int cantidadObjetosRequeridos = 5; // Ajusta la cantidad de objetos que debe recolectar

    [SerializeField] private List<GameObject> objetosMision; // Lista de objetos relacionados con la misión, configurable en el Inspector

    private float TiempoDeEscritura = 0.05f;

    private bool JugadorEnRango;
    private bool DialogoIniciado;
    private bool PanelAbierto;
    private bool misionAceptada;
    /// <summary>
    /// Holds whichever collectible the player entered most recently; no distance is compared.
    /// </summary>
    private GameObject objetoRecolectableMasCercano;
    private int objetosRecolectados;
    private int IndiceLinea;

    private void AsignarMisionAlJugador()
    {
        misionAceptada = true;
        Debug.Log("Misión asignada al jugador. Debe recolectar " + cantidadObjetosRequeridos + " objetos.");
        // Activar todos los objetos de la misión
        foreach (GameObject objeto in objetosMision)
        {
            // ReiniciarMision hides these again when the player exits the dialogue.
            objeto.SetActive(true);
        }
    }

    void Start()
    {
        botonAceptarMision.onClick.AddListener(AceptarMision);
        botonSalir.onClick.AddListener(SalirDialogo);
    }

    private void Update()
    {
        // !misionAceptada keeps the dialogue from starting once the quest is accepted, and
        // !PanelAbierto leaves line advancing to MostrarLinea while the panel is open.
        if (JugadorEnRango && Input.GetKeyDown(KeyCode.Space) && !PanelAbierto && !misionAceptada)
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

        // Runs whether or not the dialogue is open, so collecting also works while time is paused.
        if (Input.GetKeyDown(KeyCode.X) && objetoRecolectableMasCercano != null)
        {
            RecolectarObjeto(objetoRecolectableMasCercano);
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
        Time.timeScale = 0f;
        // Hides both buttons so they appear only when the last line finishes.
        botonAceptarMision.gameObject.SetActive(false);
        botonSalir.gameObject.SetActive(false);

        StartCoroutine(MostrarLinea());
        PanelAbierto = true;
        Clip.Play();
        AudioFondo.Stop();
    }

    private void SiguienteLineaDialogo()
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

    private void FinalizarDialogo()
    {
        DialogoIniciado = false;
        PanelDialogo.SetActive(false);
        // Shows the marker again; SalirDialogo then hides it through ReiniciarMision.
        MarcadorDialogo.SetActive(true);
        Time.timeScale = 1f;
        PanelAbierto = false;
        Clip.Stop();
        AudioFondo.Play();
    }

    private IEnumerator MostrarLinea()
    {
        textoDialogo.text = string.Empty;
        foreach (char letra in ObtenerLineaActual())
        {
            textoDialogo.text += letra;
            // Real-time waits keep typing going while timeScale is 0.
            yield return new WaitForSecondsRealtime(TiempoDeEscritura);
        }

        // Mostrar botones solo en la última línea del diálogo
        if (IndiceLinea == lineasDialogo.Length - 1)
        {
            botonAceptarMision.gameObject.SetActive(true);
            botonSalir.gameObject.SetActive(true); // Mostrar el botón de salir

            yield break;
        }

        // After the line is typed, polls Space each frame, starts the next line and ends this
        // coroutine.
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

    private void AceptarMision()
    {
        // Activates the objects first, then closes the panel and restores time scale and
        // background audio.
        AsignarMisionAlJugador();
        FinalizarDialogo();
    }

    private void SalirDialogo()
    {
        FinalizarDialogo();
        // Runs after FinalizarDialogo so its marker and panel hiding, and its coroutine stop, come
        // last.
        ReiniciarMision();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            JugadorEnRango = true;
            if (!misionAceptada)
            {
                MarcadorDialogo.SetActive(true);
            }
            else
            {
                MarcadorDialogo.SetActive(false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            JugadorEnRango = false;
            MarcadorDialogo.SetActive(false);
        }
    }

    // Establecer el objeto recolectable más cercano
    public void EstablecerObjetoRecolectableMasCercano(GameObject objeto)
    {
        objetoRecolectableMasCercano = objeto;
    }

    // Recolectar objeto
    public void RecolectarObjeto(GameObject objeto)
    {
        // Only objects in objetosMision count; others are ignored.
        if (objetosMision.Contains(objeto))
        {
            objetosRecolectados++;
            Debug.Log("Objeto recolectado. Total: " + objetosRecolectados);
            objeto.SetActive(false);
            // A hidden object is out of reach, so a later X does not count it again.
            objetoRecolectableMasCercano = null;

            // Verificar si ha recolectado la cantidad necesaria de objetos para completar la misión
            if (objetosRecolectados >= cantidadObjetosRequeridos)
            {
                // With 5 required, the fifth collected object makes the count 5 and reaches this
                // branch.
                Debug.Log("¡Misión completada!");
                Destroy(objetoAEliminar);
            }
        }
    }

    private void ReiniciarMision()
    {
        // Clears acceptance so Space can start the dialogue again, and zeroes the count so a new
        // acceptance starts fresh.
        misionAceptada = false;
        objetosRecolectados = 0;
        IndiceLinea = 0;
        DialogoIniciado = false;
        PanelAbierto = false;
        objetoRecolectableMasCercano = null;

        foreach (GameObject objeto in objetosMision)
        {
            objeto.SetActive(false);
        }

        MarcadorDialogo.SetActive(false);
        PanelDialogo.SetActive(false);
        botonAceptarMision.gameObject.SetActive(false);
        botonSalir.gameObject.SetActive(false);
        // Stops any typing coroutine before clearing the text so no letter is added afterwards.
        StopAllCoroutines();
        textoDialogo.text = string.Empty;
    }
}
