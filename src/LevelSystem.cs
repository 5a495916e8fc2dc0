/*
 * Loads a scene by build index, or the MenuSkip scene. LevelClear reads LevelNum as the progress
 * value to save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSystem : MonoBehaviour
{
    public int LevelNum;

    public void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("MenuSkip");
    }
}
