using System.Collections;
using UnityEngine;

/// <summary>
/// Level surface switcher. Movements, CameraPos and CameraRot are in SURFACE order; Front is current at
/// start. Keys 1, 2 and 3 move the player to Front, Side or Bottom when that surface is free there.
/// </summary>
public class SceneSystem : MonoBehaviour
{
    public Movement[] Movements;
    public GameObject Camera;
    public Vector3[] CameraPos;
    public Vector3[] CameraRot;
    public float MoveTime = 1.0f;
    private SURFACE _current = SURFACE.Front;
    private CameraViewControl _view;

    private void Start()
    {
        _view = Camera.GetComponent<CameraViewControl>();
        _view.Reset(Movements[0].gameObject, CameraPos[0]);
    }

    public void PauseCurrent()
    {
        Movements[(int) _current].PauseThis();
    }

    public void ContinueCurrent()
    {
        Movements[(int) _current].ContinueThis();
    }

    private void Update()
    {
        for (var n = 0; n < Movements.Length; n++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + n) && !Movements[(int) _current].pause)
            {
                MoveTo(n);
            }
            if (Input.GetKeyUp(KeyCode.Alpha1 + n))
            {
                foreach (var m in Movements)
                {
                    m.sign.Fade();
                }
                LineRenderControl.Instance.RemoveLines();
            }
        }
    }

    private void MoveTo(int n)
    {
        var current = Movements[(int) _current];
        current.ChangePosAndVelocity();
        foreach (var m in Movements)
        {
            m.sign.Fade();
            m.sign.CheckSign();
        }
        // The point the copies share: x from Side, y and z from Front.
        var front = Movements[0].transform.localPosition;
        var shared = new Vector3(Movements[1].transform.localPosition.x, front.y, front.x);
        LineRenderControl.Instance.RenderLines(shared, !Movements[0].sign.IsRight, !Movements[1].sign.IsRight, !Movements[2].sign.IsRight);
        if (!Movements[n].sign.IsRight)
        {
            return;
        }
        current.PauseThis();
        _current = (SURFACE) n;
        iTween.MoveTo(Camera, _view.PredictPosition(Movements[n].gameObject, CameraPos[n]), MoveTime);
        iTween.RotateTo(Camera, CameraRot[n], MoveTime);
        StartCoroutine(ContinueAfterMove(Movements[n]));
    }

    private IEnumerator ContinueAfterMove(Movement chosen)
    {
        yield return new WaitForSeconds(MoveTime);
        chosen.ContinueThis();
    }
}
