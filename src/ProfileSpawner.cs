/*
 * Shows only the character picked in the selector, then spawns the player prefab at the saved spot
 * or at newGameSpawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProfileSpawner : MonoBehaviour
{
    public Transform newGameSpawn;
    public GameObject playerPrefab;
    int index;
    public GameObject[] Jugadores;
    void Start()
    {
        // Defaults to 0, the first character, when the key was never written.
        index = PlayerPrefs.GetInt("SeleccionarPersonaje");
        for (int i = 0; i < Jugadores.Length; i++)
        {
            if (index != i)
            {
                Jugadores[i].SetActive(false);
            }
            else
            {
                Jugadores[i].SetActive(true);
            }
        }
        Scene activeScene = SceneManager.GetActiveScene();
        // No loaded profile, or one still marked as a new game, uses the spawn point.
        if (ProfileStorage.s_currentProfile == null || ProfileStorage.s_currentProfile.newGame)
        {
            Instantiate(playerPrefab, newGameSpawn.position, Quaternion.identity);
        }
        else
        {
            // A saved position only applies in the scene it was saved in; any other scene uses the
            // spawn point.
            if (activeScene.name == ProfileStorage.s_currentProfile.sceneName)
            {
                float savedX = ProfileStorage.s_currentProfile.x;
                float savedY = ProfileStorage.s_currentProfile.y;
                Vector3 playerPosition = new Vector3(savedX, savedY);
                Instantiate(playerPrefab, playerPosition, Quaternion.identity);
            }
            else
            {
                Instantiate(playerPrefab, newGameSpawn.position, Quaternion.identity);
            }
        }
    }
}
