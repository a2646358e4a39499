using UnityEngine;
using UnityEngine.UI;

public enum VIEW_CHAT
{
    LISTS,
    BLOCKS,
    INVITES,
    EDIT,
    ROOM
}

/// <summary>
/// A view that builds itself when shown and clears itself when hidden.
/// </summary>
public interface IChatView
{
    void SetupView();
    void DisposeView();
}

/// <summary>
/// The chat's state and its views, one shown at a time.
/// </summary>
public class ChatController : Singleton<ChatController>
{
    public int myUserIDchat;
    public Member me;
    public Rooms actualRoom;                                              //Sala que se abre con VIEW_CHAT.ROOM
    public Rooms muroAmarillo;
    public Rooms roomToEdit;
    public ConfirmPanel cp;
    public Text warning;
    public GameObject[] views;                                            //Una por cada VIEW_CHAT, en su orden
    public int actualIdView;

    public void ActiveView(VIEW_CHAT _view)
    {
        ShowView(false);
        actualIdView = (int)_view;
        ShowView(true);
    }

    private void ShowView(bool _show)
    {
        IChatView chatView = views[actualIdView].GetComponent<IChatView>();
        if (chatView == null)
        {
            views[actualIdView].SetActive(_show);
        }
        else if (_show)
        {
            chatView.SetupView();
        }
        else
        {
            chatView.DisposeView();
        }
    }

    /// <summary>
    /// The edit view works on this room.
    /// </summary>
    public void SetLikeEdit(Rooms _room)
    {
        roomToEdit = _room;
    }

    public void SetWarningMessage(string _m)
    {
        warning.text = _m;
        warning.gameObject.SetActive(true);
    }
}
