using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References for one profile row, filled by ProfileList.
/// </summary>
public class ProfileBoxUI : MonoBehaviour
{
    //referencia al texto que muestra el nombre del personj
    public Text nameLabel;

    //referencias al boton borrar y cargar
    public Button deleteBtn;
    public Button loadBtn;
}
