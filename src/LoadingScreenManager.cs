using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    // Loads the scene of that build index.
    public static void LoadScene(int levelNum)
    {
        SceneManager.LoadScene(levelNum);
    }
}
