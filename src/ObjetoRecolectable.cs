/*
 * Marks a collectible for the scene's Mision: entering its trigger registers it as the current
 * collectible, leaving clears it, and X while inside collects it.
 */
using UnityEngine;

public class ObjetoRecolectable : MonoBehaviour
{
    private Mision mision;

    private bool jugadorEnRango;

    void Start()
    {
        // Takes the first Mision found; Recolectar skips the call when none exists.
        mision = FindObjectOfType<Mision>(); // Busca la instancia de Mision en la escena
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            jugadorEnRango = true;
            mision.EstablecerObjetoRecolectableMasCercano(gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            jugadorEnRango = false;
            // Clears the slot even if another collectible registered since.
            mision.EstablecerObjetoRecolectableMasCercano(null);
        }
    }

    void Update()
    {
        if (jugadorEnRango && Input.GetKeyDown(KeyCode.X))
        {
            Recolectar();
        }
    }

    private void Recolectar()
    {
        if (mision != null)
        {
            mision.RecolectarObjeto(gameObject);
        }

    }
}
