/*
 * Character selection over three child sets that share one index: this object's children, the idle
 * figures under Personaje and the selected figures under PersonajeActivo. Arrow keys move the
 * index with wrap-around, each frame swaps the figure at the index to its selected version, and
 * Space stores the index in PlayerPrefs and loads P_Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cambiar_Personaje : MonoBehaviour
{
    public GameObject[] CambiarPersonaje;
    public GameObject Personaje;
    public GameObject[] Personajes;
    public GameObject PersonajeActivo;
    public GameObject[] PersonajesActivo;
    /// <summary>
    /// Starts at 0; it indexes all three arrays, so each needs at least as many children as this
    /// object.
    /// </summary>
    int index;
    void Start()
    {
        CambiarPersonaje = new GameObject[transform.childCount];
        Personajes = new GameObject[Personaje.transform.childCount];
        PersonajesActivo = new GameObject[PersonajeActivo.transform.childCount];
        Child(this.transform, CambiarPersonaje);
        Child(Personaje.transform, Personajes);
        Child(PersonajeActivo.transform, PersonajesActivo);
        if (CambiarPersonaje[index])
        {
            CambiarPersonaje[index].SetActive(true);
            PersonajesActivo[index].SetActive(true);
            // Starts at 1 because figure 0 is shown in its selected version instead.
            for (int i = 1; i < Personajes.Length; i++)
            {
                Personajes[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            CambiarPersonaje[index].SetActive(false);
            index--;
            // Wraps left: with three children, 0 becomes -1 and then 2.
            if (index < 0)
            {
                index = CambiarPersonaje.Length - 1;
            }
            CambiarPersonaje[index].SetActive(true);

        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            CambiarPersonaje[index].SetActive(false);
            index++;
            // Wraps right: with three children, 2 becomes 3 and then 0.
            if (index == CambiarPersonaje.Length)
            {
                index = 0;
            }
            CambiarPersonaje[index].SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            PersonajesActivo[index].GetComponent<Animator>().SetBool("Selected", true);
            // ProfileSpawner and ProfileStorage.CreateNewGame read this key.
            PlayerPrefs.SetInt("SeleccionarPersonaje", index);
            SceneManager.LoadScene("P_Menu");
        }

        // Runs after the input checks, so a new index is reflected in the same frame.
        PersonajeActivos(index);
        PersonajeInactivos(index);
    }

    void PersonajeActivos(int index)
    {
        for (int i = 0; i < PersonajesActivo.Length; i++)
        {
            if (i != index)
            {
                PersonajesActivo[i].SetActive(false);
            }
            else
            {
                PersonajesActivo[i].SetActive(true);
            }
        }
    }
    void PersonajeInactivos(int index)
    {
        for (int i = 0; i < Personajes.Length; i++)
        {
            if (i != index)
            {
                Personajes[i].SetActive(true);
            }
            else
            {
                Personajes[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Fills objs in sibling order, then hides every entry.
    /// </summary>
    void Child(Transform transform, GameObject[] objs)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            objs[i] = transform.GetChild(i).gameObject;
        }

        foreach (GameObject g in objs)
        {
            g.SetActive(false);
        }
    }
}
