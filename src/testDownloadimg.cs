using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class testDownloadimg : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        WWW imgd = new WWW("http://images.example/arquivos/ids/165975-1000-1000/Balon-Nike-Omni-F.jpg");
        // Yields until the download completes, before the texture is read.
        yield return imgd;
        GetComponent<RawImage>().texture = imgd.texture;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
