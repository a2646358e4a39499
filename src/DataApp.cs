using UnityEngine;

/// <summary>
/// Values the chat keeps on the device.
/// </summary>
public class DataApp : Singleton<DataApp>
{
    public bool AlreadyViewChatInstructions()
    {
        return PlayerPrefs.GetString("ViewChatInstructions") == "1";
    }

    public void SetViewChatInstructions(string _value)
    {
        PlayerPrefs.SetString("ViewChatInstructions", _value);
    }

    public void DeleteVar(string _key)
    {
        PlayerPrefs.DeleteKey(_key);
    }
}
