using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bigTreeCutscene : MonoBehaviour
{
    public GameObject cameraa;
    public GameObject maincamera;
    public GameObject player;
    public Animator cameraanim;
    // Start is called before the first frame update
    void Start()
    {
        // The cutscene camera starts off so that only the main camera renders.
        cameraa.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a Player collider switches control and camera, and schedules their return.
        if (other.transform.tag != "Player")
            return;
        player.GetComponent<Player>().enabled = false;
        maincamera.SetActive(false);
        cameraa.SetActive(true);

        cameraanim.SetInteger("trigg", 1);

        if (other.transform.tag == "Player")
        {
            StartCoroutine(wait());
        }
    }

    IEnumerator wait()
    {
        // After seven seconds the main camera and player control are restored.
        yield return new WaitForSeconds(7);


        maincamera.SetActive(true);
        cameraa.SetActive(false);
        player.GetComponent<Player>().enabled = true;


    }
}
