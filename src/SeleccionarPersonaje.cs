/*
 * Shows only the character whose array position matches the saved selection and hides all the
 * others.
 */
using UnityEngine;

public class SeleccionarPersonaje : MonoBehaviour
{
private int index;
public GameObject[] Jugadores;

    // Start is called before the first frame update
    void Start()
    {
        // A missing key yields 0, which selects the first entry; an index outside the array hides
        // every entry.
        index = PlayerPrefs.GetInt("SeleccionarPersonaje");

        for(int x = 0; x < Jugadores.Length;x++)
            {
                if(index != x)
                {
                    Jugadores[x].SetActive(false); 
                }
                else
                {
                    Jugadores[x].SetActive(true);
                }
            }
    }

}
