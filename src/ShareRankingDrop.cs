/*
 * UI helpers. One moves a content rect back to its anchor origin, and the other toggles the
 * share-ranking button panel.
 */
using UnityEngine;
public class ShareRankingDrop : MonoBehaviour
{
	public GameObject panelBusttonShareRanking;

    /// <summary>
    /// Starts false, so the first toggle shows the panel whatever its state in the scene.
    /// </summary>
    private bool ac = false;
	public void SetPositionContect(GameObject content){
		content.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0,0,0);
	}
	public void EnaDisPanelButtonsShareRanking(){
        ac = !ac;
		panelBusttonShareRanking.SetActive (ac);
	}
}
