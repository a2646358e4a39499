using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The chat API's tables.
/// </summary>
public enum PCI
{
    MESSAGES,
    MEMBERS,
    CHATS_MEMBERS
}

public class Parameter
{
    public string name;
    public object value;

    public Parameter(string _name, object _value)
    {
        name = _name;
        value = _value;
    }
}

/// <summary>
/// Client of the chat API. The parameters go in the query string as they are given; replies are JSON arrays.
/// </summary>
public class ApiChat : Singleton<ApiChat>
{
    public string url;                                                    //Dirección base, terminada en "/"
    private readonly string[] tables = { "Messages", "Members", "ChatsMembers" };

    /// <summary>
    /// Hands the callback the rows found, or null when the request failed.
    /// </summary>
    public IEnumerator GET<T>(Action<T> _callback, PCI _pci, List<Parameter> _parameters) where T : class
    {
        UnityWebRequest www = UnityWebRequest.Get(Address(_pci, _parameters));
        yield return www.SendWebRequest();
        _callback(ToList<T>(www, www.downloadHandler.text));
    }

    /// <summary>
    /// Hands the callback the record with this id as a one-element list, or null when there is none.
    /// </summary>
    public IEnumerator GETraw<T>(Action<T> _callback, PCI _pci, string _id) where T : class
    {
        UnityWebRequest www = UnityWebRequest.Get(url + tables[(int)_pci] + "/" + _id);
        yield return www.SendWebRequest();
        _callback(ToList<T>(www, "[" + www.downloadHandler.text + "]"));
    }

    /// <summary>
    /// Hands the callback the rows the server answers, or null when the request failed or nothing is new (204).
    /// </summary>
    public IEnumerator PUT<T>(Action<T> _callback, PCI _pci, List<Parameter> _parameters) where T : class
    {
        UnityWebRequest www = UnityWebRequest.Put(Address(_pci, _parameters), string.Empty);
        yield return www.SendWebRequest();
        _callback(ToList<T>(www, www.downloadHandler.text));
    }

    public IEnumerator POST(Action<string> _callback, PCI _pci, List<Parameter> _parameters)
    {
        UnityWebRequest www = UnityWebRequest.Post(Address(_pci, _parameters), string.Empty);
        yield return www.SendWebRequest();
        _callback(www.downloadHandler.text);
    }

    public IEnumerator DELETE(Action<bool> _callback, PCI _pci, List<Parameter> _parameters)
    {
        UnityWebRequest www = UnityWebRequest.Delete(Address(_pci, _parameters));
        yield return www.SendWebRequest();
        _callback(www.error == null);
    }

    private string Address(PCI _pci, List<Parameter> _parameters)
    {
        return url + tables[(int)_pci] + "?" + string.Join("&", _parameters.Select(p => p.name + "=" + p.value));
    }

    private T ToList<T>(UnityWebRequest _www, string _array) where T : class
    {
        if (_www.error != null || _www.responseCode == 204)
        {
            return null;
        }
        return JsonUtility.FromJson<T>("{\"list\":" + _array + "}");
    }
}
