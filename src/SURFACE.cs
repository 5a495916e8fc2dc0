/// <summary>
/// The three level surfaces; their order is the index SceneSystem uses into Movements, CameraPos
/// and CameraRot.
/// </summary>
public enum SURFACE
{
    Front,
    Side,
    Bottom
}
