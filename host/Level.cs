// The level scenes, made in code as the scene files would hold them.
using UnityEngine;

public static partial class Scenes
{
    private static void Level(int levelNum)
    {
        MakeCamera(0, 0, -10);
    }
}
