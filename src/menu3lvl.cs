using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class menu3lvl : MonoBehaviour
{
    public GameObject obj1;
    // Start is called before the first frame update
    void Start()
    {
        obj1.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "lvl5")
        {

            // Shows obj1 for four seconds, then loads scene 0.
            StartCoroutine(wait1());
        }

    }

    IEnumerator wait1()
    {
        obj1.SetActive(true);
        yield return new WaitForSeconds(4);
        LoadingScreenManager.LoadScene(0);
       

    }
}
