using UnityEngine;

public class cutscenetrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Loads scene 3 at once and writes no save here.
        if (other.transform.tag == "lvl2")
        {
            LoadingScreenManager.LoadScene(3);
        }
    }
}
