/*
 * Runs one chat room screen. SetupView takes the current room from ChatController, makes a folder
 * for it under persistentDataPath, wires the buttons and then requests the room's members. When
 * the members arrive, saved history is replayed from history.json and the server is polled every
 * two seconds for new messages. Each message becomes a CardChat copy and is added to the history
 * file. Messages from sender 1 or 1004 can carry commands that show a warning, wipe the history or
 * reset the instructions flag. DisposeView undoes SetupView's cards, listeners, member cache and
 * polling, and CLCH calls both to rebuild the room.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Win;
using Facebook.MiniJSON;

public class RoomView : MonoBehaviour, IChatView
{
    public CardChat cardLocalPrefab;                                      //Prefab de mensajes locales
    public CardChat cardRemotePrefab;                                      //Prefab de mensajes remotos

    public MyInputField inputF;
    public Button buttonSend;
    public Text title;
    public Button btnBlocks;
    public Button btnInvites;
    public Button btnEdit;
    public Button btnExit;
    public GameObject instructions;
    public TitleBtns titleBtns;

    /// <summary>
    /// Set from ChatController.actualRoom in SetupView. Every later request, the folder path and
    /// the title read it.
    /// </summary>
    Rooms thisRoom;
    /// <summary>
    /// Every card created for this room, kept so DisposeView can destroy them.
    /// </summary>
    private List<CardChat> cards = new List<CardChat>();                  // Todos los mensajes
    /// <summary>
    /// Cache of known members, matched on MemberId against each message's Sender. It is cleared in
    /// DisposeView.
    /// </summary>
    private List<Member> remoteMembers = new List<Member>();              //Para no estar preguntando el nombre de un interlocutor y pasarlo a la tarjeta cada vez que esté tan solo en el ID
    /// <summary>
    /// Folder named after the ChatId. It holds history.json.
    /// </summary>
    DirectoryInfo folder;
    
    public void SetupView()
    {
        // Stops any ShowNewMessages polling left from an earlier setup before a new one is
        // started.
        CancelInvoke();
        if (!Singleton<DataApp>.main.AlreadyViewChatInstructions())
        {
            instructions.SetActive(true);
        }
        // thisRoom must be set first, because every call below reads it.
        thisRoom = Singleton<ChatController>.main.actualRoom;
       
        // Must run before GetRemoteMembers, whose callback reads folder through ShowPastMessages.
        CreateDirectoryToHistory();
        gameObject.SetActive(true);
        RegisterListeners();
        SetTitleRoom();
        // Nothing is drawn until this request returns. Its callback starts the history replay and
        // the polling.
        GetRemoteMembers();//Acá comienza un recorido para agregar todos los interlocutores de esta sala sin necesidad de hacer consultas en cada mensaje

    }

    public void ViewedInstructions()
    {
        Singleton<DataApp>.main.SetViewChatInstructions("1");
    }

    private void RSTINSTRUCTIONS()
    {
        // Called by name through Invoke when a system sender sends the text RSTINSTRUCTIONS.
        Singleton<DataApp>.main.DeleteVar("ViewChatInstructions");

    }

    /// <summary>
    /// Obtiene todos los miembros de esta sala, agrega los datos a una lista para cada mensaje que llegue no estar pidiendo el nombre y la foto del interlocutor
    /// </summary>
    private void GetRemoteMembers()
    {
        Parameter parameter0 = new Parameter("ChatId", thisRoom.ChatId);
        List<Parameter> listaParametro = new List<Parameter>();
        listaParametro.Add(parameter0);

        // If the response is null, neither the history replay nor the polling starts for this
        // setup.
        Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.GET<ChatsMembersList>((ChatsMembersList myChatsMembers) =>
        {
            if (myChatsMembers != null)
            {
                foreach (ChatsMembers cm in myChatsMembers.list)
                {
                    remoteMembers.Add(cm.Members);
                }
                ShowPastMessages();
                // Calls ShowNewMessages at once and then every 2 seconds, until CancelInvoke runs
                // in SetupView or DisposeView.
                InvokeRepeating("ShowNewMessages", 0f, 2f);
            }

        }, PCI.CHATS_MEMBERS, listaParametro));
    }

    private void CreateDirectoryToHistory()
    {
        // One folder per ChatId, so each room keeps its own history.json.
        folder = new DirectoryInfo(Application.persistentDataPath + "/" + thisRoom.ChatId);
        if (!folder.Exists)
        {
            folder.Create();
            print(" LA CARPETA; " + folder);
        }
    }

    public void SetTitleRoom()
    {
        // The room is the yellow wall when its ChatId matches ChatController's muroAmarillo. In
        // that case the title gets a suffix and the edit and exit buttons are hidden.
        bool esYellow = thisRoom.ChatId == Singleton<ChatController>.main.muroAmarillo.ChatId;
        title.text = esYellow ? thisRoom.DisplayName + " Tiro Amarillo" : thisRoom.DisplayName;

        titleBtns.SetStates(!esYellow, true, true);

        btnEdit.gameObject.SetActive(!esYellow);
        btnExit.gameObject.SetActive(!esYellow);
    }

    private void ShowNewMessages()
    {
        Parameter parameter0 = new Parameter("ChatId", thisRoom.ChatId);
        Parameter parameter1 = new Parameter("Receiver", Singleton<ChatController>.main.myUserIDchat);
        List<Parameter> listaParametro = new List<Parameter>();
        listaParametro.Add(parameter0);
        listaParametro.Add(parameter1);

        // The PUT is sent with the ChatId and this user as Receiver. A non-null list is treated as
        // new, so it is both drawn and written to history.
        Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.PUT<MessagesList>((MessagesList msjs) =>
        {
            if (msjs != null)
            {
                PutMessages(msjs, true);
            }
            else
            {
                //NO HAY MENSAJES NUEVOS
            }

        }, PCI.MESSAGES, listaParametro));
    }

    private void ShowPastMessages()
    {
        // The file holds comma-prefixed JSON objects after an initial {}. For example, "{}" +
        // ",{A}" + ",{B}" becomes {"list":[{},{A},{B}]}, which JsonUtility can read as a
        // MessagesList.
        if (File.Exists(folder + "/history.json"))
        {
            string txts = "{\"list\":[" + File.ReadAllText(folder + "/history.json") + "]}";
            PutMessages(JsonUtility.FromJson<MessagesList>(txts), false);
        }
        else
        {
            // This seed object is what makes the comma-prefixed appends form a valid array later.
            File.WriteAllText(folder + "/history.json", "{}");
        }
    }

    private void CheckRemoteMembersAndThenInstantiateCard(Messages _msj)
    {
        // The prefab is chosen by comparing the sender with this user's chat ID. The member lookup
        // below keeps the last match.
        CardChat cc = _msj.Sender == Singleton<ChatController>.main.myUserIDchat ? cardLocalPrefab : cardRemotePrefab;
        Member remoteMember = null;
        foreach (Member mbr in remoteMembers)
        {
            if (mbr.MemberId == _msj.Sender)
            {
                remoteMember = mbr;
            }
        }

        //Si es una carta remota y no tengo sus datos, opto por obtener los datos, agregarlos a una lista y luego instanciar. Así, no estaría preguntando los datos cada vez que llega un nuevo mensaje
        if (remoteMember == null)
        {
            // The member is fetched by sender ID, and the first entry is cached so later messages
            // from the same sender skip the request. The card is created only in this callback, so
            // it can appear after cards for later messages.
            Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.GETraw<MembersList>((MembersList users) =>
            {
                if (users == null)
                {
                }
                else
                {
                    remoteMember = users.list[0];
                    remoteMembers.Add(remoteMember);
                    InstantiateCard(cc, _msj.Text, remoteMember);
                }
                DataApp2.main.EnableLoading();
            }, PCI.MEMBERS, _msj.Sender.ToString()));
        }
        else{
            InstantiateCard(cc, _msj.Text, remoteMember);
        }
    }

    private void PutMessages(MessagesList msjs, bool isNewMessages)
    {
        // Messages are processed in list order. Only new messages are appended to history and
        // checked for commands, so replayed history never runs a command again.
        foreach (Messages m in msjs.list)
        {
            //Verificar los datos de este interlocutor y luego ejecutar la acción de instanciar. Esto garantiza que todo el tiempo tendremos guardados los datos de los interlocutores
            CheckRemoteMembersAndThenInstantiateCard(m);

            //Crear este mensaje en el historial local si es un mensaje nuevo
            if (isNewMessages)
            {
                File.AppendAllText(folder + "/history.json", CreateObjectRemotoAndTransformToJson(m));

                //Checking if this is a command instruction, not a text message.
                CheckSystemCommand(m);
            }

        }
    }

    private void CheckSystemCommand(Messages _m)
    {
        //Cuando el chat está en modo Protección, el sistema emite comandos. Verificamos si se trata de este tipo de mensajes
        if (_m.Sender == 1 || _m.Sender == 1004)
        {
            // A command of the form "ID,text" is shown only to the user whose chat ID equals ID.
            // For example, "42,Hello" shows "Hello" as a warning when myUserIDchat is 42.
            string[] ss = _m.Text.Split(',');

            if (ss.Length > 1)
            {
                if (ss[0] == Singleton<ChatController>.main.myUserIDchat.ToString())
                {
                    //extracción de los datos pertinentes y aplicación de comandos   
                    Notif(ss[1]);
                }
            }
            else
            {
                // A text with no comma runs only if it is exactly CLCH or RSTINSTRUCTIONS. Invoke
                // calls the private method with that name, and any other text is ignored.
                switch (_m.Text)
                {
                    case "CLCH":
                    case "RSTINSTRUCTIONS":
                        Invoke(_m.Text, 0);
                        break;
                }
            }


        }
    }

    private void CLCH()
    {
        // Deleting the file and running Dispose and then Setup recreates history.json as "{}",
        // fetches the members again and restarts polling with an empty view.
        File.Delete(folder + "/history.json");
        DisposeView();
        SetupView();
    }

    private void Notif(string _m)
    {
        Singleton<ChatController>.main.SetWarningMessage(_m);
    }

    public void PutLocalMessageUI()
    {
        // The button stays disabled until the POST answers, so the same text cannot be sent twice
        // while the request is in flight.
        buttonSend.interactable = false;
        string tmp = inputF.text;
        inputF.text = string.Empty;

        if (!string.IsNullOrEmpty(tmp))
        {
            PutLocalMessageToServer(tmp);
        }
        else
        {
            buttonSend.interactable = true;
        }
    }

    private void PutLocalMessageToServer(string _text)
    {
        Parameter parameter0 = new Parameter("SenderMemberId", Singleton<ChatController>.main.myUserIDchat);
        Parameter parameter1 = new Parameter("ChatId", Singleton<ChatController>.main.actualRoom.ChatId);
        // The text is percent-encoded before it goes into the request parameters.
        Parameter parameter2 = new Parameter("text", Uri.EscapeDataString(_text));
        List<Parameter> listaParametro = new List<Parameter>();
        listaParametro.Add(parameter0);
        listaParametro.Add(parameter1);
        listaParametro.Add(parameter2);

        Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.POST((string result) =>
        {
            // Success is matched against the literal JSON string "Sucessfully", quotes included.
            // Only then are the card and history entry created, but the button is enabled again in
            // both branches.
            if (result == "\"Sucessfully\"")
            {
                InstantiateCard(cardLocalPrefab, _text, Singleton<ChatController>.main.me);
                File.AppendAllText(folder + "/history.json", CreateObjectLocalAndTransformToJson(_text));
                buttonSend.interactable = true;
            }
            else
            {
                buttonSend.interactable = true;
            }

        }, PCI.MESSAGES, listaParametro));

    }

    private void InstantiateCard(CardChat _c, string _msj, Member _member)
    {
        if (!string.IsNullOrEmpty(_msj))
        {
            CardChat obj = Instantiate(_c);
            // The copy joins the prefab's own parent, so the prefab acts as a template inside the
            // message container. Passing false keeps its local layout values.
            obj.transform.SetParent(_c.transform.parent, false);
            cards.Add(obj);
            obj.gameObject.SetActive(true);
            obj.SetTextMessage(_msj, _member);
        }
    }

    private string CreateObjectRemotoAndTransformToJson(Messages _m)
    {
        MessagesCreator cc = new MessagesCreator(_m.Receivers, _m.Sender, _m.Text, _m.IsFile);
        // The leading comma matches the format that ShowPastMessages wraps in an array.
        return "," + JsonUtility.ToJson(cc);
    }

    private string CreateObjectLocalAndTransformToJson(string _m)
    {
        // Local messages are stored as sent by myUserIDchat, so on replay they pick
        // cardLocalPrefab.
        MessagesCreator cc = new MessagesCreator(new ChatsMembers(Singleton<ChatController>.main.actualRoom, Singleton<ChatController>.main.me), Singleton<ChatController>.main.myUserIDchat, _m, false);
        return "," + JsonUtility.ToJson(cc);
    }

    private string NameOfThisID(int _id)
    {
        string n = string.Empty;
        foreach (Member p in remoteMembers)
        {
            if (p.MemberId == _id)
            {
                n = p.DisplayName;
            }
        }
        if (string.IsNullOrEmpty(n))
        {
            Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.GETraw<MembersList>((MembersList users) =>
            {
                if (users == null)
                {
                    n = "Unknown User";
                }
                else
                {
                    remoteMembers.Add(users.list[0]);
                    n = users.list[0].DisplayName;
                }
                DataApp2.main.EnableLoading();
            }, PCI.MEMBERS, _id.ToString()));
        }
        return n;
    }

    private void DeleteMeFromThisRoom()
    {
        Parameter parameter0 = new Parameter("ChatId", thisRoom.ChatId);
        Parameter parameter1 = new Parameter("MemberId", Singleton<ChatController>.main.myUserIDchat);

        List<Parameter> listaParametro = new List<Parameter>();
        listaParametro.Add(parameter0);
        listaParametro.Add(parameter1);

        // The room membership of this user is deleted. On success the view returns to the room
        // lists, and otherwise a warning is shown.
        Singleton<ApiChat>.main.StartCoroutine(Singleton<ApiChat>.main.DELETE((bool deletes) =>
        {
            if (deletes)
            {
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.LISTS);
            }
            else
            {
                Singleton<ChatController>.main.SetWarningMessage("No fue posible salir del grupo. (18)");
            }
        }, PCI.CHATS_MEMBERS, listaParametro));
    }

    public void DisposeView()
    {
        foreach (CardChat getc in cards)
        {
            // The short delay lets destruction happen after the current frame's work.
            Destroy(getc.gameObject, 0.03f);
        }
        cards.Clear();
        gameObject.SetActive(false);
        // Removing the runtime listeners lets the next RegisterListeners call add them again
        // without duplicates.
        buttonSend.onClick.RemoveAllListeners();
        btnBlocks.onClick.RemoveAllListeners();
        btnInvites.onClick.RemoveAllListeners();
        btnEdit.onClick.RemoveAllListeners();
        btnExit.onClick.RemoveAllListeners();
        titleBtns.addMemberBtn.onClick.RemoveAllListeners();
        titleBtns.backBtn.onClick.RemoveAllListeners();

        remoteMembers.Clear();
        CancelInvoke();
    }

    private void RegisterListeners()
    {
        // GetPersistentEventCount counts only listeners assigned in the Inspector, not those added
        // with AddListener. So this block runs on every setup while the send button has none.
        if (buttonSend.onClick.GetPersistentEventCount() < 1)
        {
            btnBlocks.onClick.AddListener(() =>
            {
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.BLOCKS);
                titleBtns.SettingsBtn.isOn = false;
            });
            btnInvites.onClick.AddListener(() =>
            {
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.INVITES);
                titleBtns.SettingsBtn.isOn = false;
            });

            //Admin con muchos permisos
            btnEdit.onClick.AddListener(() =>
            {
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.EDIT);
                Singleton<ChatController>.main.SetLikeEdit(thisRoom);
                titleBtns.SettingsBtn.isOn = false;
            });
            btnExit.onClick.AddListener(() =>
            {
                Singleton<ChatController>.main.cp.gameObject.SetActive(true);
                // The confirmation coroutine runs on ApiChat's MonoBehaviour. Only the answer "ok"
                // leads to leaving the room.
                Singleton<ApiChat>.main.StartCoroutine(Singleton<ChatController>.main.cp.AskToUser((string result) =>
                {
                    if (result == "ok")
                    {
                        print("ELIGIO OK");
                        DeleteMeFromThisRoom();
                    }
                    else
                    {
                        print("ELIGIO " + result);
                    }
                    Singleton<ChatController>.main.cp.gameObject.SetActive(false);
                }, "¿Desea salir del grupo <b>" + thisRoom.DisplayName + "</b>?"));
                
            });

            //Añadir nuevo miembro. Conlleva a la edición pero sin borrar nada
            titleBtns.addMemberBtn.onClick.AddListener(() =>
            {
                // Opens the same edit view as btnEdit, with this room loaded.
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.EDIT);
                Singleton<ChatController>.main.SetLikeEdit(thisRoom);
                print("JUEPUTA AQUI DEBE SALIR");
            });

            //Botón "atrás"
            titleBtns.backBtn.onClick.AddListener(() =>
            {
                Singleton<ChatController>.main.ActiveView(VIEW_CHAT.LISTS);
            });
            buttonSend.onClick.AddListener(PutLocalMessageUI);
            
            
        }
    }

}
