/*
 * When an object tagged Ball enters this trigger, it reports a failed Normal-area shot to
 * FinishFail at the end of the frame, then deactivates this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TocandoBalon : MonoBehaviour
{
    public ShootAI ManagerBall;
    /// <summary>
    /// Stops repeated trigger hits from starting more than one reset before the coroutine finishes.
    /// </summary>
    public bool unavez=false;
    public AutoResetAfterShootFinish FinishFail;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator ResetPosition()
    {
        yield return new WaitForEndOfFrame();
        FinishFail.OnShootFinished(false,Area.Normal);
        // Cleared before deactivation so the sensor works again when it is next enabled.
        unavez = false;
        this.gameObject.SetActive(false);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ball")
        {
            if (!unavez)
            {
                unavez = true;
                StartCoroutine(ResetPosition());
            }

        }
    }
}
