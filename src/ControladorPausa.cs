using UnityEngine;

public class ControladorPausa : MonoBehaviour
{
    public GameObject ventanaPausa;
    private bool juegoPausado = false;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            // Each P press flips between paused and running.
            juegoPausado = !juegoPausado;

            if (juegoPausado)
            {
                ActivarPausa();
            }
            else
            {
                DesactivarPausa();
            }
        }
    }

    private void ActivarPausa()
    {
        // Any other script that sets timeScale, such as the dialogues, shares this same global
        // value.
        Time.timeScale = 0; // Detener el tiempo en el juego
        ventanaPausa.SetActive(true);
    }

    private void DesactivarPausa()
    {
        // Resuming always sets scale 1, whatever value was in use before the pause.
        Time.timeScale = 1; // Reanudar el tiempo en el juego
        ventanaPausa.SetActive(false);
    }
}
