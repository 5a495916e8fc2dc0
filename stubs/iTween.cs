// Stand-in for iTween: moves or turns an object to a target over the given seconds, linearly.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private float _time, _elapsed;
    private Action<float> _apply;
    private bool _rotation;

    private static void Start(GameObject target, bool rotation, float time, Action<float> apply)
    {
        foreach (var running in target.GetComponents<iTween>())
        {
            if (running._rotation == rotation)
            {
                Destroy(running);
                running.enabled = false;
            }
        }
        var tween = target.AddComponent<iTween>();
        tween._rotation = rotation;
        tween._time = time;
        tween._apply = apply;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        var from = target.transform.position;
        Start(target, false, time, t => target.transform.position = Vector3.Lerp(from, position, t));
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        MoveTo(target, target.transform.position + amount, time);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        var from = target.transform.eulerAngles;
        Start(target, true, time, t => target.transform.eulerAngles = new Vector3(Angle(from.x, rotation.x, t), Angle(from.y, rotation.y, t), Angle(from.z, rotation.z, t)));
    }

    private static float Angle(float from, float to, float t) => from + (((to - from) % 360 + 540) % 360 - 180) * t;

    private void Update()
    {
        _elapsed += Time.deltaTime;
        // The stub moves linearly through Mathf.Clamp01(elapsed / time), unlike iTween, whose
        // default ease type is easeOutExpo, so positions between start and end differ from the
        // library's.
        _apply(Mathf.Clamp01(_elapsed / _time));
        if (_elapsed >= _time)
        {
            enabled = false;
            Destroy(this);
        }
    }
}
