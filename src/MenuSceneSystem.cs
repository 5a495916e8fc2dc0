/*
 * Switches the menu between an overview (scene 0) and two close-ups by tweening the camera with
 * iTween to the matching CameraPos and CameraRot entries, so both arrays need three entries;
 * MenuCharacterControl reads nowScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSceneSystem : MonoBehaviour
{
    private static readonly int ToWalk = Animator.StringToHash("ToWalk");

    public int nowScene;
    public GameObject Camera;
    public Vector3[] CameraPos;
    public Vector3[] CameraRot;
    public float MoveTime = 1.0f;
    public Text info;

    public UIClicked[] canvas;

    private float _lastClickTime;
    
    private void Update()
    {
        // Taken before this click is recorded, so it is the gap since the previous click: under
        // 0.2 s is a double click back to scene 0, while a canvas button needs over 0.2 s.
        var sinceLastClick = Time.time - _lastClickTime;
        if (Input.GetMouseButtonDown(0))
        {
            _lastClickTime = Time.time;
        }
        
        if (Input.GetKeyDown(KeyCode.Escape) ||
            Input.GetMouseButtonDown(0) && sinceLastClick < 0.2f)
        {
            GetComponent<MenuCharacterControl>().Stop();
            info.text = "点击选择";
            iTween.MoveTo(Camera, CameraPos[0], MoveTime);
            iTween.RotateTo(Camera, CameraRot[0], MoveTime);
            nowScene = 0;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) ||
            canvas != null &&
            canvas[0] != null &&
            canvas[0].isDown &&
            sinceLastClick > 0.2f)
        {
            info.text = "单击控制影子。双击返回。";
            iTween.MoveTo(Camera, CameraPos[1], MoveTime);
            iTween.RotateTo(Camera, CameraRot[1], MoveTime);
            nowScene = 1;
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha2) ||
            canvas != null && 
            canvas[1] != null &&
            canvas[1].isDown && 
            sinceLastClick > 0.2f)
        {
            info.text = "单击控制影子。双击返回。";
            iTween.MoveTo(Camera, CameraPos[2], MoveTime);
            iTween.RotateTo(Camera, CameraRot[2], MoveTime);
            nowScene = 2;
        }
    }
}
