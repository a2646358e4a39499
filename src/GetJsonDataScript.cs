using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Descarga los datos de una página php y los entrega como filas. La respuesta es un objeto cuya clave padre
/// contiene los registros, por ejemplo {"ranking":[{"userID":7,"nameText":"Ana","points":120}]}.
/// </summary>
public class GetJsonDataScript : MonoBehaviour
{
    public static GetJsonDataScript getJson;
    /// <summary>"Successful" con datos, "Warning_01" sin datos, "Warning_02" si falló la conexión.</summary>
    public string _state;
    /// <summary>Las claves de cada clave padre, en el orden de los valores de sus filas.</summary>
    public Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();
    private Dictionary<string, List<Dictionary<string, string>>> data;

    void Awake()
    {
        getJson = this;
    }

    public IEnumerator GetPhpData(string _url)
    {
        WWW www = new WWW(_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            _state = "Warning_02";
            yield break;
        }
        data = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(www.text);
        _state = data?.Values.FirstOrDefault()?.Count > 0 ? "Successful" : "Warning_01";
    }

    /// <summary>
    /// Una fila por registro, con sus valores en el orden de _keys.
    /// </summary>
    public TList GetData<TList, TRow>(TList _list, string[] _keys) where TList : DataRowList, new() where TRow : DataRow, new()
    {
        _list = new TList { _fatherKey = data.Keys.First(), dataList = new List<DataRow>() };
        _Keys[_list._fatherKey] = _keys.ToList();
        foreach (Dictionary<string, string> record in data[_list._fatherKey])
        {
            _list.dataList.Add(new TRow { _fatherKey = _list._fatherKey, values = _keys.Select(k => record[k]).ToList() });
        }
        return _list;
    }
}
