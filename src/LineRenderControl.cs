/*
 * Singleton that draws three guide lines from a point toward the front, side and bottom, each in a
 * normal or red variant. Children 0, 1 and 2 are the front, side and bottom groups. In each group,
 * child 0 is the normal LineRenderer and child 1 is the red one. RenderLines shows one variant per
 * group and hides the other, and RemoveLines hides all six.
 */
using UnityEngine;

public class LineRenderControl : MonoBehaviour
{
    public static LineRenderControl Instance;

    private Transform _front;
    private Transform _side;
    private Transform _bottom;

    /// <summary>
    /// Far coordinate used as the end point for the front line on x and the bottom line on y.
    /// </summary>
    private const float Dis = 100;
    
    private void Awake()
    {
        // Later duplicates destroy themselves and return before caching children, so Instance
        // keeps the first one.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The children must be in this order, or the wrong lines are toggled.
        _front = transform.GetChild(0);
        _side = transform.GetChild(1);
        _bottom = transform.GetChild(2);
    }

    public void RenderLines(Vector3 pos, bool frontRed, bool sideRed, bool bottomRed)
    {
        LineRenderer temp;
        if (!frontRed)
        {
            _front.GetChild(1).gameObject.SetActive(false);
            temp = _front.GetChild(0).GetComponent<LineRenderer>();
        }
        else
        {
            _front.GetChild(0).gameObject.SetActive(false);
            temp = _front.GetChild(1).GetComponent<LineRenderer>();
        }
        temp.gameObject.SetActive(true);
        temp.SetPosition(0, pos);
        var tempPos = pos;
        // The front line runs from pos along x to x = -100, keeping y and z.
        tempPos.x = -Dis;
        temp.SetPosition(1, tempPos);

        if (!sideRed)
        {
            _side.GetChild(1).gameObject.SetActive(false);
            temp = _side.GetChild(0).GetComponent<LineRenderer>();
        }
        else
        {
            _side.GetChild(0).gameObject.SetActive(false);
            temp = _side.GetChild(1).GetComponent<LineRenderer>();
        }
        temp.gameObject.SetActive(true);
        temp.SetPosition(0, pos);
        tempPos = pos;
        // The side line ends at z = 0 with x and y unchanged; for example, pos (1, 2, 5) ends at
        // (1, 2, 0).
        tempPos.z = 0;
        temp.SetPosition(1, tempPos);
        
        if (!bottomRed)
        {
            _bottom.GetChild(1).gameObject.SetActive(false);
            temp = _bottom.GetChild(0).GetComponent<LineRenderer>();
        }
        else
        {
            _bottom.GetChild(0).gameObject.SetActive(false);
            temp = _bottom.GetChild(1).GetComponent<LineRenderer>();
        }
        temp.gameObject.SetActive(true);
        temp.SetPosition(0, pos);
        tempPos = pos;
        // The bottom line drops straight down to y = -100.
        tempPos.y = -Dis;
        temp.SetPosition(1, tempPos);
    }

    public void RemoveLines()
    {
        _front.GetChild(0).gameObject.SetActive(false);
        _front.GetChild(1).gameObject.SetActive(false);
        _side.GetChild(0).gameObject.SetActive(false);
        _side.GetChild(1).gameObject.SetActive(false);
        _bottom.GetChild(0).gameObject.SetActive(false);
        _bottom.GetChild(1).gameObject.SetActive(false);
    }
}
