using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat's navigation tabs, one for each VIEW_CHAT in its order.
/// </summary>
public class NavigationTapSelected : MonoBehaviour
{
    public static NavigationTapSelected mynavTab;
    public Toggle[] tabs;

    void Awake()
    {
        mynavTab = this;
    }

    public void _SelectTab(int _id)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].isOn = i == _id;
        }
    }
}
