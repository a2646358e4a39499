using System.Collections.Generic;

[System.Serializable]
public class Rooms
{
    public int ChatId;
    public string DisplayName;
}

[System.Serializable]
public class Member
{
    public int MemberId;
    public string DisplayName;
}

[System.Serializable]
public class MembersList
{
    public List<Member> list;
}

/// <summary>
/// A member of a room, with the room and the member's data.
/// </summary>
[System.Serializable]
public class ChatsMembers
{
    public int ChatId;
    public int MemberId;
    public Rooms Chats;
    public Member Members;

    public ChatsMembers()
    {
    }

    public ChatsMembers(Rooms _room, Member _member)
    {
        ChatId = _room.ChatId;
        MemberId = _member.MemberId;
        Chats = _room;
        Members = _member;
    }
}

[System.Serializable]
public class ChatsMembersList
{
    public List<ChatsMembers> list;
}

[System.Serializable]
public class Messages
{
    public ChatsMembers Receivers;
    public int Sender;
    public string Text;
    public bool IsFile;
}

[System.Serializable]
public class MessagesList
{
    public List<Messages> list;
}

/// <summary>
/// A message as the history file keeps it; it is read back as Messages.
/// </summary>
[System.Serializable]
public class MessagesCreator : Messages
{
    public MessagesCreator(ChatsMembers _receivers, int _sender, string _text, bool _isFile)
    {
        Receivers = _receivers;
        Sender = _sender;
        Text = _text;
        IsFile = _isFile;
    }
}
