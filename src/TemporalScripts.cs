/*
 * Serializable containers for user search results: one user's fields, and a list of such entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ContentSearch
{
    public int userID;
    public string nameText;
    public string nickName;
    public string descrp;
    public string mail;
    public string fechaSus;
    public string fechaFin;
}

[System.Serializable]
public class SearchUserList
{
    /// <summary>
    /// A new instance starts with an empty list instead of null.
    /// </summary>
    public SearchUserList()
    {
        dataList = new List<ContentSearch>();
    }
    public List<ContentSearch> dataList;
}
