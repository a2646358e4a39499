using UnityEngine;

/// <summary>
/// Keeps the scene's one T in main, set in Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T main;

    protected void Awake()
    {
        main = (T)this;
    }
}
