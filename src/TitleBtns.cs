/*
 * Holds the chat title bar's add-member, back and settings controls; SetStates shows or hides each
 * one by setting its GameObject active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBtns : MonoBehaviour
{
    public Button addMemberBtn;
    public Button backBtn;
    public Toggle SettingsBtn;

    public void SetStates(bool _addMember, bool _back, bool _settings)
    {
        addMemberBtn.gameObject.SetActive(_addMember);
        backBtn.gameObject.SetActive(_back);
        SettingsBtn.gameObject.SetActive(_settings);
    }
}
