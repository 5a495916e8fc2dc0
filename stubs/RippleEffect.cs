// Stand-in for the RippleEffect screen effect: keeps the viewport points it was asked to ripple at.
using System.Collections.Generic;
using UnityEngine;

public class RippleEffect : MonoBehaviour
{
    public readonly List<Vector2> ripples = new List<Vector2>();

    public void Emit(Vector2 position) => ripples.Add(position);

    public override string Describe() => "ripples " + ripples.Count;
}
