/*
 * Creates and saves a profile named from the input field, then loads the Tuto scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewGame : MonoBehaviour
{
    public InputField profileInput;
    public void Generate()
    {
        ProfileStorage.CreateNewGame(profileInput.text);
        SceneManager.LoadScene("Tuto");
    }
}
