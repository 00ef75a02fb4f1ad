/*
 * Runs the main menu and saves level progress to level.json under Application.dataPath. OnEnable
 * reads the saved level into currentLvl, and Update shows the Continue object only when it is
 * nonzero. The buttons start a new game, open or close the settings panel, quit, or load the saved
 * scene. Entering lvl2, lvl3 or lvl4 trigger zones waits four seconds, writes the next scene
 * number, and loads that scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SaveGame : MonoBehaviour
{
    public GameObject pokracuj;
    public Button pokracujB;
    public int currentLvl;
    public Level level;
    string jsonString;
    JsonData itemData;

    /// <summary>
    /// Serialized as a single currentLevel field; both the writers and OnEnable use this shape.
    /// </summary>
    public class Level
    {
        public int currentLevel;
    }

    public Button playB;
    public Button optionsB;
    public Button exitB;
    public GameObject menu;
    public GameObject nastavenia;

    public Button naspat;

    private void OnEnable()
    {
 

        // Runs on every enable. Before the first save is written, currentLvl stays 0.
        if (!File.Exists(Application.dataPath + "/level.json"))
            return;
        jsonString = File.ReadAllText(Application.dataPath + "/level.json");

        // Unity's JsonUtility fills currentLevel from the same field name that JsonMapper wrote.
        Level myLvl = JsonUtility.FromJson<Level>(jsonString);

        currentLvl = myLvl.currentLevel;
    }

    // Start is called before the first frame update
    void Start()
    {

        nastavenia.SetActive(false);

        
        Cursor.lockState = CursorLockMode.None;
        // Play loads scene 2 and resets the save to 0, which hides Continue the next time this
        // menu is enabled.
        playB.onClick.AddListener(() =>
        {
            LoadingScreenManager.LoadScene(2);
            newGame();
        });
        optionsB.onClick.AddListener(() =>
        {
            nastavenia.SetActive(true);
            menu.SetActive(false);
        });
        exitB.onClick.AddListener(() =>
        {
            Application.Quit();
        });
        naspat.onClick.AddListener(() =>
        {
            menu.SetActive(true);
            nastavenia.SetActive(false);
        });
        pokracujB.onClick.AddListener(() =>
        {
            // The saved value is used directly as a scene index, so a save of 4 reopens scene 4.
            LoadingScreenManager.LoadScene(currentLvl);
        });

    }

    private void Update()
    {
        if (currentLvl == 0)
            pokracuj.SetActive(false);
        else
            pokracuj.SetActive(true);
    }

    /// <summary>
    /// Tags map to saves one ahead of their name: lvl2 saves and loads 3, lvl3 saves and loads 4,
    /// and lvl4 saves and loads 5.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "lvl2")
        {
            level2();
        }
        if (other.transform.tag == "lvl3")
        {
            level3();
        }
        if (other.transform.tag == "lvl4")
        {
            level4();
        }
    }

    public void level2()
    {
        StartCoroutine(wait1());
    }

    public void level3()
    {
        StartCoroutine(wait2());
    }

    public void level4()
    {
        StartCoroutine(wait3());
    }

    public void newGame()
    {
        level = new Level();
        level.currentLevel = 0;
        // Writing 0 marks that no level has been reached.
        File.WriteAllText(Application.dataPath + "/level.json", JsonMapper.ToJson(level));
    }

    IEnumerator wait1()
    {

        // The file is written before the scene load, so the Continue button resumes at scene 3.
        yield return new WaitForSeconds(4);
        level = new Level();
        level.currentLevel = 3;
        File.WriteAllText(Application.dataPath + "/level.json", JsonMapper.ToJson(level));

        LoadingScreenManager.LoadScene(3);

    }

    IEnumerator wait2()
    {

        yield return new WaitForSeconds(4);
        level = new Level();
        level.currentLevel = 4;
        File.WriteAllText(Application.dataPath + "/level.json", JsonMapper.ToJson(level));

        LoadingScreenManager.LoadScene(4);

    }
    IEnumerator wait3()
    {

        yield return new WaitForSeconds(4);
        level = new Level();
        level.currentLevel = 5;
        File.WriteAllText(Application.dataPath + "/level.json", JsonMapper.ToJson(level));

        LoadingScreenManager.LoadScene(5);

    }
}
