/*
 * Each time it is enabled, selects the navigation tab for the chat controller's current view.
 */
using UnityEngine;
using UnityEngine.UI;

public class selectTab : MonoBehaviour
{
    public int selectT;
    void OnEnable()
    {
        NavigationTapSelected.mynavTab._SelectTab(Singleton<ChatController>.main.actualIdView);
    }
}
