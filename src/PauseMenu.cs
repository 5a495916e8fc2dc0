/*
 * Shows a pause overlay that Escape toggles. Opening it pauses the current scene through the
 * SceneSystem on the object named SceneManager and shows the menu; closing it continues the scene
 * and hides the menu. Buttons reload the active scene, load MenuSkip, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public float backgroundAlpha = 0.5f;
    public float speed = 0.1f;

    [HideInInspector]
    public bool isOpened;

    private GameObject _root;

    private GameObject _background;

    private GameObject _title;

    private GameObject _continue;

    private GameObject _restart;

    private GameObject _backToTitle;

    private GameObject _exit;

    private float _currentAlpha;

    private SceneSystem _sceneSystem;

    private bool _pressedPause;
    public GameObject endOneGame;

    private void Start()
    {
        _sceneSystem = GameObject.Find("SceneManager").GetComponent<SceneSystem>();

        // Relies on hierarchy order: child 1 is the menu root, and its children 0 to 5 are
        // background, title, continue, restart, back-to-title and exit.
        Transform root = transform.GetChild(1);
        _root = root.gameObject;
        _background = root.GetChild(0).gameObject;
        _title = root.GetChild(1).gameObject;
        _continue = root.GetChild(2).gameObject;
        _restart = root.GetChild(3).gameObject;
        _backToTitle = root.GetChild(4).gameObject;
        _exit = root.GetChild(5).gameObject;
    }

    private void SetAlphaTo(float a)
    {
        // Any alpha above 0.01 counts as open.
        if (a > 0.01f)
        {
            isOpened = true;
            _sceneSystem.PauseCurrent();
            _root.SetActive(true);
        }
        else
        {
            isOpened = false;
            _sceneSystem.ContinueCurrent();
            _root.SetActive(false);
        }

        _currentAlpha = a;

        Color black = new Color(0, 0, 0, a);
        Color white = new Color(1, 1, 1, a);

        // Multiplying a Color scales every channel, so at alpha 1 and backgroundAlpha 0.5 the
        // background is (0, 0, 0, 0.5).
        _background.GetComponent<Image>().color = black * backgroundAlpha;
        _title.GetComponent<Text>().color = white;
        _continue.GetComponent<Image>().color = white;
        _continue.GetComponentInChildren<Text>().color = black;
        _restart.GetComponent<Image>().color = white;
        _restart.GetComponentInChildren<Text>().color = black;
        _backToTitle.GetComponent<Image>().color = white;
        _backToTitle.GetComponentInChildren<Text>().color = black;
        _exit.GetComponent<Image>().color = white;
        _exit.GetComponentInChildren<Text>().color = black;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only alphas 0 and 1 are ever set, so the 0.5 test simply asks whether the menu is
            // open.
            if (_currentAlpha > 0.5f) ContinueGame();
            else PauseGame();
        }
    }

    public void PauseGame()
    {
        // No pause while endOneGame is showing; the _pressedPause flag makes repeated calls do
        // nothing, so PauseCurrent and ContinueCurrent stay paired.
        if (endOneGame.activeInHierarchy)
            return;
        if (_pressedPause) return;
        _pressedPause = true;
        SetAlphaTo(1);
    }

    public void ContinueGame()
    {
        if (!_pressedPause) return;
        _pressedPause = false;
        SetAlphaTo(0);
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void BackToTitle()
    {
        SceneManager.LoadScene("MenuSkip");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
