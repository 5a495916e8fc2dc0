// Stand-in for the dash's GhostTrail: counts the ghost trails it was asked to show.
using UnityEngine;

public class GhostTrail : MonoBehaviour
{
    public int ghosts;

    public void ShowGhost() => ghosts++;

    public override string Describe() => "ghosts " + ghosts;
}
