using UnityEngine;
using UnityEngine.SceneManagement;


using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Logs the name and member ID of every member of chat 1004 once at startup.
/// </summary>
public class TestRanking : MonoBehaviour
{
    void Start()
    {
        Parameter parameter = new Parameter("ChatId", 1004);
        List<Parameter> listaParametro = new List<Parameter>();
        listaParametro.Add(parameter);
        // The callback reads chatmbs.list directly, so a null response would throw here.
        StartCoroutine(Singleton<ApiChat>.main.GET((ChatsMembersList chatmbs) =>
        {
            foreach (ChatsMembers cm in chatmbs.list)
            {
                print("Nombre = " + cm.Members.DisplayName + " MemberId = " + cm.MemberId);
            }
        }, PCI.CHATS_MEMBERS, listaParametro));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
