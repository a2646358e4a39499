/*
 * Shows one chat message: SetTextMessage fills the message text and the sender's display name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardChat : MonoBehaviour
{
    public Text message;
    public Text memberName;

    public void SetTextMessage(string _text, Member _member)
    {
        message.text = _text;
        memberName.text = _member.DisplayName;
    }
}
