using UnityEngine;
using UnityEngine.SceneManagement;
public class SinglentonManager : MonoBehaviour
{
    public DataApp2 DataAppManager;
    private void Awake()
    {
        // Set in Awake so other scripts can read DataApp2.main from their Start.
        DataApp2.main = DataAppManager;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
