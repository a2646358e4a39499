using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TestTrayectoria : MonoBehaviour
{
    public ShootAI Ball;
    public List<Vector3> Pos = new List<Vector3>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator InitTrayecto(Vector3 pos)
    {

        // Resumes only after the current frame has rendered.
        yield return new WaitForEndOfFrame();

    }
}
