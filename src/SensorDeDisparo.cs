using UnityEngine;
using UnityEngine.UI;
public class SensorDeDisparo : MonoBehaviour
{
    public ShootAI ManagerBall;
    /// <summary>
    /// Static, so all instances share it, and this class never sets it back to false.
    /// </summary>
    public static bool SensorActivado=false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ball")
        {
            Debug.Log("SensorActivado");
            SensorActivado = true;
        }
    }
}
