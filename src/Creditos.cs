/*
 * Binds the Sal button in Start so a click loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Creditos : MonoBehaviour
{
    public Button Sal;
    void Start()
    {
        Sal.onClick.AddListener(ClickSal);
    }

    void Update()
    {

    }

    private void ClickSal()
    {
        SceneManager.LoadScene("Menu");
    }
}
