// Stand-in for TouchControlsKit: an on-screen joystick and button whose state the host sets.
using UnityEngine;

namespace TouchControlsKit
{
    public class Axis
    {
        public float value;
    }

    public class TCKJoystick : MonoBehaviour
    {
        public Axis axisX = new Axis();
        public Axis axisY = new Axis();
    }

    public class TCKButton : MonoBehaviour
    {
        public bool isDOWN;
        public bool isPRESSED;
    }
}
