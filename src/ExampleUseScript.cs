using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ExampleUseScript : MonoBehaviour
{

    [SerializeField] DataRowList rankingList;



    // Use this for initialization
    void Start()
    {
        StartCoroutine(ValidateStatusRanking());
    }

    /// <summary>
    /// Obtiene y almacena los datos solicitados
    /// </summary>
    IEnumerator ValidateStatusRanking()
    {
        string url = "http://ranking.example/Pronostico/Php/UserPronostico.php?indata=buscarRankingPronostico";
        // Waits for the request to finish before _state is read below.
        yield return StartCoroutine(GetJsonDataScript.getJson.GetPhpData(url));
        //se valida el estado de la operación para verificar la obatención de los datos
        if (GetJsonDataScript.getJson._state == "Successful")
        {

            // Key names are given in the same order as each row's values; GetValueToKey finds a
            // value by the key's position.
            rankingList = GetJsonDataScript.getJson.GetData<DataRowList, DataRow>(rankingList, new string[] { "userID", "nameText", "points" });
            VerDatosSolicitados();

        }
        else if (GetJsonDataScript.getJson._state == "Warning_01")
        {
            Debug.Log("Mensaje: No se descargaron datos.");
        }
        else if (GetJsonDataScript.getJson._state == "Warning_02")
        {
            // Any other _state value falls through here and nothing is logged.
            Debug.Log("Mensaje: Fallo en la conexión. Intentelo de nuevo.");
        }
    }

    void VerDatosSolicitados()
    {
        // A null dataList throws here, so this runs only after the Successful branch fills it.
        foreach (DataRow rankingDataRead in rankingList.dataList)
        {
            Debug.Log("El Id del usuario es: " + rankingDataRead.GetValueToKey("userID"));
            Debug.Log("El Nombre del usuario es: " + rankingDataRead.GetValueToKey("nameText"));
            Debug.Log("El Puntaje del usuario es: " + rankingDataRead.GetValueToKey("points"));
            Debug.Log("\n");
        }
    }

}

/// <summary>
/// Objeto que contiene los valores de una fila y la clave padre de la misma (en caso de necesitarse)
/// </summary>
[System.Serializable]
public class DataRow
{
    public string _fatherKey { get { return fatherKey; } set { fatherKey = value; } }
    public List<string> values;
    private string fatherKey = string.Empty;


    /// <summary>
    /// Recupera un valor especifico 
    /// </summary>
    /// <param name="_key">Clave especifica que se requiere</param>
    /// <returns></returns>
    public string GetValueToKey(string _key)
    {
        // Values line up with the key list stored under fatherKey. With keys [userID, nameText,
        // points], values[2] holds points.
        if (GetJsonDataScript.getJson._Keys[fatherKey].Contains(_key))
        {
            return values[GetJsonDataScript.getJson._Keys[fatherKey].IndexOf(_key)];
        }

        // A missing key returns this text instead of throwing, so it can reach the log as if it
        // were data.
        return "key_no_encontrada";
    }
}
/// <summary>
/// Controla la lista de filas
/// </summary>
[System.Serializable]
public class DataRowList
{
    public List<DataRow> dataList;
    public string _fatherKey { get { return fatherKey; } set { fatherKey = value; } }
    private string fatherKey = string.Empty;
}
