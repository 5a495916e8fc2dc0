/*
 * Counts nested pause requests: paused while PauseGame calls outnumber ContinueGame calls.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    private int _paused;
    
    //是否暂停了游戏
    public bool IsPaused()
    {
        return _paused > 0;
    }

    public void PauseGame()
    {
        ++_paused;
    }

    public void ContinueGame()
    {
        --_paused;
    }
}
