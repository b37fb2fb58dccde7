using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Profile screen that builds one row per stored profile, each with load and delete buttons.
/// </summary>
public class ProfileList : MonoBehaviour
{
    //Referencia a donde los prefabs como hijos
    public Transform profilesHolder;

    //Referencia a las boxes que creamos como prefabs ya tienen los BotonBorrar, Activar... 
    public GameObject profileUIBoxPrefab;

    /// <summary>
    /// Each lambda captures its own profileName and go, because foreach gives a fresh loop variable
    /// on every pass. So every row loads or deletes only its own profile. Delete removes the row's
    /// GameObject but no other row.
    /// </summary>
    void Start()
    {
        // Found once at Start; it stays null if no Player-tagged object exists. It is only used
        // when the saved scene is the one already open.
        GameObject player = GameObject.FindWithTag("Player");

        //Generamos los botones y label que corresponden a los diferentes perfiles creados
        foreach (string profileName in ProfileStorage.GetProfileIndex().profileFileNames)
        {
            //Referencia a este prefab
            GameObject go = Instantiate(profileUIBoxPrefab);
            //Obtener la componente que contiene la referencia a los botones y texto de cada box
            ProfileBoxUI box = go.GetComponent<ProfileBoxUI>();

            //Cambiar el nombre del texto del label box
            box.nameLabel.text = profileName;

            //Configurar el on click del boton Load en cada box
            box.loadBtn.onClick.AddListener(
                 //Definimos la accion Load que hacen estos botones de load
                 () =>
                 {
                     //Cargamos la info del profileName correspondiente
                     ProfileStorage.LoadProfile(profileName);

                     //si no estamos en la escena en la que guardamos, la cargamos
                     if (SceneManager.GetActiveScene().name != ProfileStorage.s_currentProfile.sceneName)
                     {
                         // The saved position is applied in the new scene by ProfileSpawner, which
                         // reads s_currentProfile.
                         SceneManager.LoadScene(ProfileStorage.s_currentProfile.sceneName);
                     }
                     else
                     {
                         //modificamos las coordenadas del jugador
                         Vector3 playerPos = new Vector3(ProfileStorage.s_currentProfile.x, ProfileStorage.s_currentProfile.y, 0f);
                         // Same scene: the existing player is moved instead of reloading.
                         player.transform.position = playerPos;
                     }
                 });

            //Configurar el on click del boton Delete en cada box
            box.deleteBtn.onClick.AddListener(
                   //Definimos la accion Delete que hacen estos botones de delete
                   () =>
                   {
                       //Borramos el perfil correspondiente
                       ProfileStorage.DeleteProfile(profileName);

                       //Destruimos el GameObject de esa box
                       Destroy(go);
                   });

            //indicamos el padre de cada nueva box generada, sin cambiar la posicion de los objet en la escena
            go.transform.SetParent(profilesHolder, false);
        }
    }

}
