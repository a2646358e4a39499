using UnityEngine;

/// <summary>
/// The app's data manager. SinglentonManager sets main in Awake.
/// </summary>
public class DataApp2 : MonoBehaviour
{
    public static DataApp2 main;
    public GameObject loading;

    public void EnableLoading()
    {
        loading.SetActive(true);
    }
}
