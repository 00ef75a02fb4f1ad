/*
 * Shows a GameObject while the player is on this plate and for five seconds after leaving, then
 * hides it for good. Entering sets active, leaving starts a timer that clears active and sets
 * isTriggered, and Update shows the object only while active is set and isTriggered is not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlateTrigger : MonoBehaviour
{
    public GameObject gameObject;
    public bool active;
    public bool isTriggered;
    // Start is called before the first frame update
    void Start()
    {
        isTriggered = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (active == true && isTriggered == false)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);

              
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            active = true;
            
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            StartCoroutine(textTrigger());
        }
    }

    IEnumerator textTrigger()
    {
        
        // Stepping back on during these five seconds does not stop the timer, so isTriggered still
        // ends up true.
        yield return new WaitForSeconds(5);
        active = false;
        isTriggered = true;
    }



}
