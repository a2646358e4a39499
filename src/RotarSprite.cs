/*
 * While enabled, turns the object by -40 degrees around its forward axis every interval, and loads
 * the TiroTriColor scene after 32 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class RotarSprite : MonoBehaviour
{
    public float tiempoInvocacion;
    private void OnEnable()
    {
        InvokeRepeating("Rotar", 0, tiempoInvocacion);
        Invoke("Load",32);
    }
    private void Rotar()
    {
        transform.Rotate(Vector3.forward,-40);
    }
    private void OnDisable()
    {
        // Disabling cancels both pending calls, so enabling again restarts the 32-second
        // countdown.
        CancelInvoke("Rotar");
        CancelInvoke("Load");
    }
    void Load()
    {
        SceneManager.LoadSceneAsync("TiroTriColor");
    }
}
