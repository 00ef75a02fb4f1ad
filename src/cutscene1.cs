/*
 * Plays two timed overlays in a scene. On start, sc3 shows for four seconds while the Player
 * component is disabled. Later, touching an lvl3-tagged collider shows sc5 for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cutscene1 : MonoBehaviour
{
    public GameObject sc3;
    public GameObject sc5;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        sc3.SetActive(true);
        sc5.SetActive(false);
        StartCoroutine(wait1());
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "lvl3")
        {
            // Each entry starts its own timer, so entering again 2 seconds later still hides sc5 4
            // seconds after the first entry.
            StartCoroutine(wait2());
        }
    }

    IEnumerator wait1()
    {
        // Disabling the Player component stops its movement and animation updates until the intro
        // overlay is hidden.
        player.GetComponent<Player>().enabled = false;
        yield return new WaitForSeconds(4);
        sc3.SetActive(false);
        player.GetComponent<Player>().enabled = true;
    }

    IEnumerator wait2()
    {
        sc5.SetActive(true);
        yield return new WaitForSeconds(4);
        sc5.SetActive(false);
    }
}
