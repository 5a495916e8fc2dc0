using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a story script from Stories/NAME.txt: each line shows in the text for lineTime seconds, then
/// the text clears.
/// </summary>
public class StoryPlayer : MonoBehaviour
{
    public Text text;
    public float lineTime = 2f;
    public bool isPlaying;

    public void PlayScript(string scriptName)
    {
        isPlaying = true;
        StartCoroutine(Play(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Stories", scriptName + ".txt"))));
    }

    private IEnumerator Play(string[] lines)
    {
        foreach (var line in lines)
        {
            text.text = line;
            yield return new WaitForSeconds(lineTime);
        }
        text.text = "";
        isPlaying = false;
    }
}
