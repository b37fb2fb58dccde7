/*
 * Main menu wiring: Start binds four buttons to scene loads or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Button Iniciar;
    public Button Perfiles;
    public Button Creditos;
    public Button Salir;

    void Start()
    {
        Iniciar.onClick.AddListener(ClickIniciar);
        Perfiles.onClick.AddListener(ClickPerfiles);
        Creditos.onClick.AddListener(ClickCreditos);
        Salir.onClick.AddListener(CerrarJuego);
    }

    void Update()
    {
        // Re-enables Perfiles every frame, overriding any other change to its interactable state.
        Perfiles.interactable = true;
    }

    private void ClickIniciar()
    {
        // Writes a starting position of (-10, 0) to PlayerPrefs before opening character
        // selection.
        PlayerPrefs.SetFloat("posXactual", -10);
        PlayerPrefs.SetFloat("posYactual", 0);
        SceneManager.LoadScene("Selector Personaje");
    }

    private void ClickPerfiles()
    {
        SceneManager.LoadScene("P_Menu");
    }

    private void ClickCreditos()
    {
        SceneManager.LoadScene("Creditos");
    }

    private void CerrarJuego()
    {
        // Application.Quit does nothing in the editor, so this log is the visible sign there.
        Debug.Log("Cerrando el juego...");

        // Cerrar la aplicación
        Application.Quit();
    }
}
