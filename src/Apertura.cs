using UnityEngine;
using UnityEngine.SceneManagement;

public class Apertura : MonoBehaviour
{
    public int Menu;
    public GameObject Texto;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            // Loads by scene name; the name must match a scene in the build.
            SceneManager.LoadScene("Menu");
        }
    }
}
