using UnityEngine;
using UnityEngine.UI;

public class nastavenia : MonoBehaviour
{
    public Button naspat;
    public Button nastavit;
    public GameObject menu;
    public GameObject options;
    // Start is called before the first frame update
    void Start()
    {
        // naspat shows options and hides menu.
        naspat.onClick.AddListener(() =>
        {
            options.SetActive(true);
            menu.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {

        // GetButton is true every frame while held, so the load call repeats until the scene
        // changes.
        if (Input.GetButton("Cancel"))
        {
            Application.LoadLevel("menu");
        }
    }
}
