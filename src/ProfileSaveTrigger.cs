/*
 * Any collider entering this trigger saves its position and the active scene to the current
 * profile on disk, then logs them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProfileSaveTrigger : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        string sceneName = SceneManager.GetActiveScene().name;

        ProfileStorage.StorePlayerProfile(other.gameObject, sceneName);
        float x = ProfileStorage.s_currentProfile.x;
        float y = ProfileStorage.s_currentProfile.y;
        Debug.Log("Guardando...");
        Debug.Log("Coordenadas guardadas: (" + x + ", " + y + ")");
        Debug.Log("Nombre de la escena: " + sceneName);
    }
}
