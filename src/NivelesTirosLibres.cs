/*
 * Draws a five-level selection screen from saved PlayerPrefs progress and pulses a glow on the
 * furthest level reached. Every frame, Update reads the integer keys tn1 to tn5 and
 * estrellasGanadasN1 to estrellasGanadasN5. A value of 2 under one level's tn key gives the next
 * level its active sprite. It also lets the level whose own key it is show its stars. Resplandecer
 * picks one glow image and starts Resplandor, and the running coroutines share the apagar flag,
 * which decides whether the glow fades out or in.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class NivelesTirosLibres : MonoBehaviour {
    /// <summary>
    /// These sprites replace child image 1 of levels 2 to 5 once the previous level's tn key holds
    /// 2.
    /// </summary>
    public Sprite nivel2Activo;
    public Sprite nivel3Activo;
    public Sprite nivel4Activo;
    public Sprite nivel5Activo;
    /// <summary>
    /// These sprites replace child image 1 when a level has 3 stars; the star images are not
    /// recoloured in that case.
    /// </summary>
    public Sprite nivel1Estrellas;
    public Sprite nivel2Estrellas;
    public Sprite nivel3Estrellas;
    public Sprite nivel4Estrellas;
    public Sprite nivel5Estrellas;
    /// <summary>
    /// This sprite goes on each earned star image when a level has 1 or 2 stars.
    /// </summary>
    public Sprite estrellaDorada;
    public Image nivel1;
    public Image nivel2;
    public Image nivel3;
    public Image nivel4;
    public Image nivel5;
    /// <summary>
    /// Indices 0 and 1 serve level 1 (tn1 at 1 or 2), and indices 2 to 4 serve tn2 to tn4 at 2, so
    /// at least five entries are needed.
    /// </summary>
    public Image[] resplandores;
    /// <summary>
    /// Shared by all running Resplandor coroutines: true fades the glow's alpha toward 0, false
    /// fades it toward 1.
    /// </summary>
    private bool apagar = true;

    // Use this for initialization
    void Start () {
        // GetInt returns 0 for a missing key, so level 1 is set to 1 at every start unless it
        // already holds 2, which keeps it always open.
        if (PlayerPrefs.GetInt ("tn1") != 2) {
            PlayerPrefs.SetInt ("tn1", 1);
        }
    }
    
    // Update is called once per frame
    void Update () {
        cambiarImagenesDeNivel ();
        Resplandecer ();
    }

    void cambiarImagenesDeNivel() {
        // Level 1 shows stars when tn1 is 1 or 2, while levels 2 to 5 need their own tn key at 2.
        // GetComponentsInChildren includes the object's own Image at index 0, so index 1 is the
        // level picture and the star images start at index 2.
        if (PlayerPrefs.GetInt ("tn1") == 1 || PlayerPrefs.GetInt ("tn1") == 2) {
            if (PlayerPrefs.GetInt ("estrellasGanadasN1") == 1) {
                nivel1.GetComponentsInChildren<Image> () [2].color = Color.white;
                nivel1.GetComponentsInChildren<Image> () [2].sprite = estrellaDorada;
            }
            if (PlayerPrefs.GetInt ("estrellasGanadasN1") == 2) {
                // Colours indices 2 through Length-2. With five images (self, picture, three
                // stars), Length-1 is 4, so i takes 2 and 3 and two stars turn gold while the last
                // image is left unchanged.
                for (int i = 2; i < nivel1.GetComponentsInChildren<Image> ().Length - 1; i++) {
                    nivel1.GetComponentsInChildren<Image> () [i].color = Color.white;
                    nivel1.GetComponentsInChildren<Image> () [i].sprite = estrellaDorada;
                }
            }
            // Three stars swap the picture sprite rather than lighting the star images.
            if (PlayerPrefs.GetInt ("estrellasGanadasN1") == 3) {
                nivel1.GetComponentsInChildren<Image> () [1].sprite = nivel1Estrellas;
            }
                
        }

        // Level 2 opens when tn1 is 2; the same pattern repeats for levels 3, 4 and 5, driven by
        // tn2, tn3 and tn4.
        if (PlayerPrefs.GetInt ("tn1") == 2) {
            nivel2.GetComponentsInChildren<Image> () [1].sprite = nivel2Activo;
            if (PlayerPrefs.GetInt ("tn2") == 2) {
                if (PlayerPrefs.GetInt ("estrellasGanadasN2") == 1) {
                    nivel2.GetComponentsInChildren<Image> () [2].color = Color.white;
                    nivel2.GetComponentsInChildren<Image> () [2].sprite = estrellaDorada;
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN2") == 2) {
                    for (int i = 2; i < nivel2.GetComponentsInChildren<Image> ().Length - 1; i++) {
                        nivel2.GetComponentsInChildren<Image> () [i].color = Color.white;
                        nivel2.GetComponentsInChildren<Image> () [i].sprite = estrellaDorada;
                        print ("estrella numero: " + i);
                    }
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN2") == 3) {
                    nivel2.GetComponentsInChildren<Image> () [1].sprite = nivel2Estrellas;
                }
            }
        }

        if (PlayerPrefs.GetInt ("tn2") == 2) {
            nivel3.GetComponentsInChildren<Image> () [1].sprite = nivel3Activo;
            if (PlayerPrefs.GetInt ("tn3") == 2) {
                if (PlayerPrefs.GetInt ("estrellasGanadasN3") == 1) {
                    nivel3.GetComponentsInChildren<Image> () [2].color = Color.white;
                    nivel3.GetComponentsInChildren<Image> () [2].sprite = estrellaDorada;
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN3") == 2) {
                    for (int i = 2; i < nivel3.GetComponentsInChildren<Image> ().Length - 1; i++) {
                        nivel3.GetComponentsInChildren<Image> () [i].color = Color.white;
                        nivel3.GetComponentsInChildren<Image> () [i].sprite = estrellaDorada;
                    }
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN3") == 3) {
                    nivel3.GetComponentsInChildren<Image> () [1].sprite = nivel3Estrellas;
                }
            }
        }

        if (PlayerPrefs.GetInt ("tn3") == 2) {
            nivel4.GetComponentsInChildren<Image> () [1].sprite = nivel4Activo;
            if (PlayerPrefs.GetInt ("tn4") == 2) {
                if (PlayerPrefs.GetInt ("estrellasGanadasN4") == 1) {
                    nivel4.GetComponentsInChildren<Image> () [2].color = Color.white;
                    nivel4.GetComponentsInChildren<Image> () [2].sprite = estrellaDorada;
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN4") == 2) {
                    for (int i = 2; i < nivel4.GetComponentsInChildren<Image> ().Length - 1; i++) {
                        nivel4.GetComponentsInChildren<Image> () [i].color = Color.white;
                        nivel4.GetComponentsInChildren<Image> () [i].sprite = estrellaDorada;
                    }
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN4") == 3) {
                    nivel4.GetComponentsInChildren<Image> () [1].sprite = nivel4Estrellas;
                }
            }
        }

        if (PlayerPrefs.GetInt ("tn4") == 2) {
            nivel5.GetComponentsInChildren<Image> () [1].sprite = nivel5Activo;
            if (PlayerPrefs.GetInt ("tn5") == 2) {
                if (PlayerPrefs.GetInt ("estrellasGanadasN5") == 1) {
                    nivel5.GetComponentsInChildren<Image> () [2].color = Color.white;
                    nivel5.GetComponentsInChildren<Image> () [2].sprite = estrellaDorada;
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN5") == 2) {
                    for (int i = 2; i < nivel5.GetComponentsInChildren<Image> ().Length - 1; i++) {
                        nivel5.GetComponentsInChildren<Image> () [i].color = Color.white;
                        nivel5.GetComponentsInChildren<Image> () [i].sprite = estrellaDorada;
                    }
                }
                if (PlayerPrefs.GetInt ("estrellasGanadasN5") == 3) {
                    nivel5.GetComponentsInChildren<Image> () [1].sprite = nivel5Estrellas;
                }
            }
        }
    }

    void Resplandecer() {
        // Each coroutine runs synchronously up to its first yield, disabling every glow and then
        // enabling its own, so the last one started here wins. With tn1 and tn2 both at 2, glow 2
        // stays on.
        if (PlayerPrefs.GetInt ("tn1") == 1)
            StartCoroutine (Resplandor (resplandores [0]));
        else if (PlayerPrefs.GetInt ("tn1") == 2)
            StartCoroutine (Resplandor (resplandores [1]));
        if (PlayerPrefs.GetInt ("tn2") == 2)
            StartCoroutine (Resplandor (resplandores [2]));
        if (PlayerPrefs.GetInt ("tn3") == 2)
            StartCoroutine (Resplandor (resplandores [3]));
        if (PlayerPrefs.GetInt ("tn4") == 2)
            StartCoroutine (Resplandor (resplandores [4]));
    }

    IEnumerator Resplandor(Image imageResplandor) {
        foreach (var resplandor in resplandores) {
            resplandor.enabled = false;
        }
        imageResplandor.enabled = true;
        if (apagar) {
            // Lerp is applied once per coroutine, closing 2*deltaTime of the gap. At a deltaTime
            // of 0.016, an alpha of 1 becomes 0.968, and because a new coroutine starts every
            // frame these small steps add up.
            imageResplandor.color = Color.Lerp (imageResplandor.color, new Color (imageResplandor.color.r, imageResplandor.color.g, imageResplandor.color.b, 0), 2f * Time.deltaTime);
            yield return new WaitForSeconds (1f);
            // Flipped one second after this coroutine started, which reverses the fade direction
            // for coroutines started afterward.
            apagar = false;
        } else {
            imageResplandor.color = Color.Lerp (imageResplandor.color, new Color (imageResplandor.color.r, imageResplandor.color.g, imageResplandor.color.b, 1), 2f * Time.deltaTime);
            yield return new WaitForSeconds (1f);
            apagar = true;
        }
    }
}
