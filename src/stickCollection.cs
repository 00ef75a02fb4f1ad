/*
 * Counts the seven sticks the player touches and shows the count in a UI text. Once all seven are
 * held, entering the fire trigger lights the fireplace, opens the wall and runs a four-second
 * cutscene, and wolves appear after a delay. Touching a wolf freezes time and shows the death
 * screen, and Update then waits for Submit to restart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class stickCollection : MonoBehaviour
{
    /// <summary>
    /// Goes up by one for each stick trigger entered, and 7 is the count the fire trigger needs.
    /// </summary>
    public int stickCurrent;
    public GameObject stick0, stick1, stick2, stick3, stick4, stick5, stick6, fireplace;
    public Text counterText;
    public GameObject text1;
    public Animator wolfanim;
    public GameObject wolfs, deathScreen;
    public bool dead;
    public GameObject wall, skocit, utekaj, neriskuj, player, sc5;
    public bool cutscene;

    // Start is called before the first frame update
    void Start()
    {
        deathScreen.SetActive(false);
        stickCurrent = 0;
        fireplace.SetActive(false);
        text1.SetActive(false);
        wolfs.SetActive(false);
        skocit.SetActive(false);
        utekaj.SetActive(false);

        
    }

    // Update is called once per frame
    void Update()
    {
        if (stickCurrent == 7)
        {
            text1.SetActive(true);
        }
        

        counterText.text = stickCurrent.ToString("0");

        if (Input.GetButtonDown("Submit") && dead == true)
        {
            // Death set timeScale to 0, and that value carries across scene loads, so it must be
            // reset before loading.
            Time.timeScale = 1;
            
            LoadingScreenManager.LoadScene(3);
          
        }

        
    }

    private void OnTriggerEnter(Collider other)
    {
        // The check matches the collider's name but destroys the field's object, so each stick's
        // scene name must match its field.
        if (other.name == "stick0")
        {
            stickCurrent++;

            Destroy(stick0);

        }

        if (other.name == "stick1")
        {
            stickCurrent++;

            Destroy(stick1);

        }

        if (other.name == "stick2")
        {
            stickCurrent++;

            Destroy(stick2);

        }

        if (other.name == "stick3")
        {
            stickCurrent++;

            Destroy(stick3);

        }

        if (other.name == "stick4")
        {
            stickCurrent++;

            Destroy(stick4);

        }

        if (other.name == "stick5")
        {
            stickCurrent++;

            Destroy(stick5);

        }

        if (other.name == "stick6")
        {
            stickCurrent++;

            Destroy(stick6);

        }

        // With fewer than seven sticks, entering the fire trigger does nothing here.
        if (other.transform.tag == "firetrigger" && stickCurrent >= 7)
        {
            fireplace.SetActive(true);
            StartCoroutine(wait4());          
            //spawn wolfs
            wall.SetActive(false);
            skocit.SetActive(true);
            utekaj.SetActive(true);
            neriskuj.SetActive(false);
            // The cutscene flag lets wait3 run only on the first qualifying entry.
            if (!cutscene)
            {
                StartCoroutine(wait3());
                cutscene = true;
            }
            
        }

        if (other.transform.tag == "wolf")
        {
            Cursor.lockState = CursorLockMode.None;
            deathScreen.SetActive(true);
            // At timeScale 0, WaitForSeconds coroutines also stall until the restart sets it back
            // to 1.
            Time.timeScale = 0;
            dead = true;
            print("dead");
        }

        if (other.transform.tag == "stickdrop")
        {
            // Turning off kinematic hands stick4 over to physics, so it falls.
            stick4.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    IEnumerator wait3()
    {
        sc5.SetActive(true);
        // Player input stays off only while sc5 is shown, which is four seconds of scaled time.
        player.GetComponent<Player>().enabled = false;
        yield return new WaitForSeconds(4f);
        sc5.SetActive(false);
        player.GetComponent<Player>().enabled = true;
    }

    IEnumerator wait4()
    {
        yield return new WaitForSeconds(4f);
        wolfs.SetActive(true);
        wolfanim.SetInteger("trigg", 1);
    }
}
