using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Zone that loads nombreDeEscena when the player presses Z inside it.
/// </summary>
public class CambioDeEscena : MonoBehaviour
{
    [SerializeField] private GameObject Marcador;
    [SerializeField] private string nombreDeEscena;
    private bool JugadorEnRango; // Para saber cuando el player esta dentro del rango del Trigger
    void Start()
    {
        // The marker stays hidden until the player enters the trigger.
        Marcador.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Z only acts while the Player-tagged object is inside the trigger.
        if(JugadorEnRango && Input.GetKeyDown(KeyCode.Z) ) // Si el jugador esta dentro del trigger y presiona el boton de interactuar 
        {
            CambiarEscena(); // Llama a la funcion para poder cambiarse de escena
        }
    }

    private void CambiarEscena()
    {
        // The name must match a scene included in the build; the current scene is replaced.
        SceneManager.LoadScene(nombreDeEscena); // Para cambiar de escena 
    }

    private void OnTriggerEnter2D(Collider2D collision) // Detecta cuando el player entra en el trigger
    {
        if(collision.gameObject.CompareTag("Player")) // Detectar cuando el Player esta dentro del circulo
        {
            JugadorEnRango = true;
            Marcador.SetActive(true);
            Debug.Log("Pulsa 'Z' para cambiar de escena"); // Para cambiar de escena una vez que estoy dentro de un area o entre en un lugar

        }
    }

    private void OnTriggerExit2D(Collider2D collision) // Detecta cuando el player sale del trigger
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            JugadorEnRango = false;
            Marcador.SetActive(false);
            Debug.Log("Fuera de rango");
        }
    }
}
