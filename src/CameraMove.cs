/*
 * Runs the menu intro. In the Menu scene the first run records OpeningShowed and plays the intro,
 * and later runs jump to MenuSkip. The intro enables Clap at 7.5 s, then from 8 s moves the camera
 * through CameraPos and CameraRot every 1.5 s, turning on a light at each of the first three
 * steps. The fourth step lifts the player, enables the menu components, reveals the title and
 * stops the repetition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

public class CameraMove : MonoBehaviour
{
	public Vector3[] CameraPos;
	public Vector3[] CameraRot;
	public GameObject[] Lights;
	public GameObject LightsFX;
	public GameObject Title;
	public GameObject Camera;
	public GameObject Player;
	public GameObject ShadowUI;
	public GameObject BottomWall;
	public Text changeSceneText;
	public float MoveTime = 1f;

	private int cnt;

	void Awake()
	{
		if (SceneManager.GetActiveScene().name == "Menu")
		{
			if (!PlayerPrefs.HasKey("OpeningShowed") || PlayerPrefs.GetInt("OpeningShowed") == 0)
			{
				PlayerPrefs.SetInt("OpeningShowed", 1);
				return;
			}
			SceneManager.LoadScene("MenuSkip");
		}
	}

    /// <summary>
    /// Waits 3 s, the same time as the player's lift, before enabling MenuSceneSystem and moving
    /// ShadowUI up one parent level.
    /// </summary>
    IEnumerator unparent()
    {
        yield return new WaitForSeconds(3);
		GetComponent<MenuSceneSystem>().enabled = true;
		ShadowUI.transform.SetParent(ShadowUI.transform.parent.parent);
    }

    void changeCameraPos()
	{
		// cnt indexes CameraPos and CameraRot, so they need at least four entries, and Lights
		// needs at least three.
		iTween.MoveTo(Camera,CameraPos[cnt],MoveTime);
		iTween.RotateTo(Camera,CameraRot[cnt],MoveTime);
		if (cnt < 3)
		{
			Lights[cnt].SetActive(true);
			LightsFX.GetComponent<AudioSource>().Play();
		}

		if (cnt == 3)
		{
			iTween.MoveAdd(Player, new Vector3(0, 5f, 0), 3);
			StartCoroutine(unparent());
			Player.transform.GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
			GetComponent<FOVlerp>().enabled = true;
			GetComponent<MenuCharacterControl>().enabled = true;
			GetComponent<ChangeShadowUI>().enabled = true;
			changeSceneText.text = "点击选择";
		}

		cnt++;
		// After the fourth call cnt is 4, and CancelInvoke stops the repeating changeCameraPos.
		if (cnt >= 4)
		{
			for (int i = 0; i < Title.transform.childCount; i++)
			{
				Title.transform.GetChild(i).gameObject.SetActive(true);
			}
			BottomWall.SetActive(false);
			CancelInvoke();
		}
	}

	void endClap()
	{
		GetComponent<Clap>().enabled = true;
	}

	void startInvoke()
	{
		// The field of view is reset to 60 before the tweened camera steps begin.
		Camera.GetComponent<Camera>().fieldOfView = 60;
		InvokeRepeating("changeCameraPos",0.0f,1.5f);
	}

	void Start()
	{
		Invoke("startInvoke", 8f);
		Invoke("endClap",7.5f);
	}
}
