using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A UI control that reports whether it is held down, from the event system's pointer down and up.
/// </summary>
public class UIClicked : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }
}
