/*
 * Handles the in-game pause menu and a hold-to-show overlay. Escape toggles the pause canvas,
 * freezing time with timeScale 0 and unlocking the cursor. The Play button and a second Escape
 * resume. isPaused gates cursor locking and the TAB overlay, and Exit restores time before loading
 * scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class pauseGame : MonoBehaviour
{
    public Transform canvas;
    public GameObject canvas1;
    public bool isPaused;
    public Button playB;
    public Button exitB;
    // Start is called before the first frame update
    void Start()
    {
        playB.onClick.AddListener(() =>
        {
            Cursor.lockState = CursorLockMode.Locked;
            canvas.gameObject.SetActive(false);
            Time.timeScale = 1.0f;
            isPaused = false;
        });

        exitB.onClick.AddListener(() =>
        {
            Time.timeScale = 1.0f;
            LoadingScreenManager.LoadScene(0);
        });

        // Both canvases start hidden, so the first Escape press always pauses.
        canvas.gameObject.SetActive(false);
        canvas1.SetActive(false);
    }

    // Update is called once per frame
    void Update()

    {

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // The canvas's own active state decides the toggle, so the Play button's hiding keeps
            // Escape in step.
            if (!canvas.gameObject.activeInHierarchy)
            {
                Cursor.lockState = CursorLockMode.None;

                  
                    canvas.gameObject.SetActive(true);
                    isPaused = true;
                    Time.timeScale = 0.0f;
            }
            else
            {
                canvas.gameObject.SetActive(false);
                isPaused = false;
                Time.timeScale = 1.0f;
            }
        }

        // Relocks the cursor every frame while unpaused, overriding any unlock made elsewhere.
        if (isPaused == false)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        // TAB shows canvas1 only while unpaused, but releasing it hides canvas1 in either state.
        if (Input.GetButtonDown("TAB") && isPaused == false)
        {

            canvas1.SetActive(true);
        }

        if(Input.GetButtonUp("TAB"))
        {
            canvas1.SetActive(false);
        }

     
    }
}
