/*
 * Clears all PlayerPrefs and sets TransactionalProcess.isActive to zero when clicked.
 */
using UnityEngine;

public class INSERVIBLE : MonoBehaviour
{
    public void OnClickClearAll()
    {
        PlayerPrefs.DeleteAll();
        TransactionalProcess.isActive = 0;
    }
}
