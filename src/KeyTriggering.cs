/*
 * Tracks whether this object carries a key. Touching a Key-tagged collider sets haveKey and
 * destroys that key. Touching a KeyTrigger while holding it sets the animator's Triggered integer
 * to 1 and clears haveKey, so each key works one trigger.
 */
using UnityEngine;

public class KeyTriggering : MonoBehaviour
{
    public bool haveKey;
    public Animator animationObj;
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
        if (other.transform.tag == "KeyTrigger" && haveKey == true)
        {
            animationObj.SetInteger("Triggered",1);
            SetHaveKeyF();
        }
        
        if (other.transform.tag == "Key")
        {
            SetHaveKeyT();
            Destroy(other.gameObject);
        }
    }

    public void SetHaveKeyT()
    {
        haveKey = true;
    }

    public void SetHaveKeyF()
    {
        haveKey = false;
    }
}
