/*
 * Runs two timed scenes: at startup sc1 shows for four seconds with the Player component disabled,
 * and entering a trigger tagged "lvl2" shows sc2 for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cutscene : MonoBehaviour
{
    public GameObject sc1;
    public GameObject sc2;

    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        sc1.SetActive(true);
        sc2.SetActive(false);
        StartCoroutine(wait1());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "lvl2")
        {
            // Each entry starts its own timer, so re-entering within four seconds lets the earlier
            // timer hide sc2 sooner.
            StartCoroutine(wait2());
        }
    }

    IEnumerator wait1()
    {
        player.GetComponent<Player>().enabled = false;
        yield return new WaitForSeconds(4);
        sc1.SetActive(false);
        // Player is re-enabled only after sc1 hides.
        player.GetComponent<Player>().enabled = true;

    }

    IEnumerator wait2()
    {
        sc2.SetActive(true);
        yield return new WaitForSeconds(4);
        sc2.SetActive(false);
    }
}
