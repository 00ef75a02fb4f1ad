using UnityEngine;
using UnityEngine.UI;

public class PauseB : MonoBehaviour
{
    public Transform canvas;

    public Button playB;
    public Button exitB;

    // Start is called before the first frame update
    void Start()
    {
        // Unlocks the cursor so the pause buttons can be clicked.
        Cursor.lockState = CursorLockMode.None;
        playB.onClick.AddListener(() =>
        {
            Cursor.lockState = CursorLockMode.Locked;
            canvas.gameObject.SetActive(false);
            Time.timeScale = 1.0f;
        });
 
        exitB.onClick.AddListener(() =>
        {
            // timeScale is global and stays at zero across scene loads, so it is reset before
            // leaving.
            Time.timeScale = 1.0f;
            LoadingScreenManager.LoadScene(0);
        });
        
       
    }

    // Update is called once per frame
    void Update()
    {
    }
}
