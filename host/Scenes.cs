// The build scenes, made in code as the scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Build indexes follow this order. Level uses a scene's index here as its level number, so
    /// Level1 is 1 and Level2 is 2.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Level1", "Level2", "MenuSkip" };
    /// <summary>
    /// Maps a control's name to its click action for Program's Tap. Each Build empties it and
    /// refills it.
    /// </summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    /// <summary>
    /// Clears Buttons so no action from the previous scene is left behind. Names that begin with
    /// "Menu" build the title, with skip set only for MenuSkip. Every other name builds a level
    /// from its index, and a name not in Names would give -1.
    /// </summary>
    public static void Build(string name)
    {
        Console.WriteLine("scene " + name);
        Buttons.Clear();
        if (name.StartsWith("Menu"))
        {
            Title(name == "MenuSkip");
        }
        else
        {
            Level(Array.IndexOf(Names, name));
        }
    }

    /// <summary>
    /// A null parent leaves the object at the root. x, y and z are local to the parent, so a box at
    /// (0, -1) under Side lands at world (100, -1).
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    private static Text MakeText(string name, GameObject parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for.
    /// </summary>
    private static Camera MakeCamera(float x, float y, float z)
    {
        var camera = Make("Main Camera", null, x, y, z);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// Level passes alpha 1, which starts the screen fully black; Title passes 0, which starts it
    /// clear.
    /// </summary>
    private static Image MakeBlackTop(GameObject canvas, float alpha)
    {
        var image = Make("BlackTop", canvas).AddComponent<Image>();
        image.color = new Color(0, 0, 0, alpha);
        return image;
    }

    /// <summary>
    /// With skip, the menu starts where the intro would end. The camera is at the overview with
    /// field of view 60, the lights and title parts are active, the player is raised to y 5, the
    /// bottom wall is inactive, the clap is muted and the menu behaviours start enabled. Without
    /// skip, CameraMove is added and those behaviours start disabled.
    /// </summary>
    private static void Title(bool skip)
    {
        var overview = new Vector3(9, 6, -10);
        var look = new Vector3(5, -45, 0);
        // Without skip, the camera starts at (12, 2, -13) with field of view 40. With skip, it
        // matches the overview.
        var camera = MakeCamera(skip ? 9 : 12, skip ? 6 : 2, skip ? -10 : -13);
        camera.transform.localEulerAngles = look;
        camera.fieldOfView = skip ? 60 : 40;
        var lights = new GameObject[3];
        for (var i = 0; i < 3; i++)
        {
            // The lights sit at x 0, 2 and 4, at height 8, and are active only with skip.
            lights[i] = Make("Light" + i, null, 2 * i, 8, -2, skip);
        }
        var lightsFx = Make("LightsFX").AddComponent<AudioSource>();
        var title = Make("Title");
        Make("Name", title, active: skip);
        Make("Subtitle", title, active: skip);
        var room = Make("Room");
        var player = Make("Player", room, 0, skip ? 5 : 0, 0);
        player.transform.localEulerAngles = new Vector3(0, 90, 0);
        var shadow = Make("Shadow", player);
        var shadowMesh = shadow.AddComponent<SkinnedMeshRenderer>();
        var walk = shadow.AddComponent<Animator>();
        // With skip, ShadowUI hangs from the room at y 5; otherwise it hangs from the player at
        // its origin.
        var shadowUi = Make("ShadowUI", skip ? room : player, 0, skip ? 5 : 0, 0);
        var closed = new Material("DoorClosed");
        var doors = new GameObject[3];
        for (var i = 0; i < 3; i++)
        {
            // Indices 0 and 1 give FrontDoor0 at z -3 and FrontDoor1 at z -5; index 2 gives
            // SideDoor0 at (4, 0, 1). All three start with the same closed material.
            doors[i] = i < 2 ? Make("FrontDoor" + i, shadowUi, -1, 0, -3 - 2 * i) : Make("SideDoor0", shadowUi, 4, 0, 1);
            doors[i].AddComponent<MeshRenderer>().material = closed;
        }
        var frontWall = Make("FrontWall", null, -1, 4, -3).AddComponent<BoxCollider>();
        // The front wall is a thin slab, 0.2 thick along x, at x -1. The side wall below is 0.2
        // thick along z, at z 1.
        frontWall.size = new Vector3(0.2f, 12, 10);
        var sideWall = Make("SideWall", null, 3, 4, 1).AddComponent<BoxCollider>();
        sideWall.size = new Vector3(8, 12, 0.2f);
        var bottomWall = Make("BottomWall", null, 0, -1, 0, !skip);
        var canvas = Make("Canvas");
        var info = MakeText("Info", canvas);
        var changeSceneText = MakeText("ChangeSceneText", canvas, skip ? "点击选择" : "");
        var views = new[] { Make("View1", canvas).AddComponent<UIClicked>(), Make("View2", canvas).AddComponent<UIClicked>() };
        var blackTop = MakeBlackTop(canvas, 0);
        blackTop.gameObject.AddComponent<FadeForBlackTopIn>().enabled = false;
        var clapSound = Make("Clap").AddComponent<AudioSource>();
        if (skip)
        {
            clapSound.volume = 0;
            shadowMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        else
        {
            clapSound.Play();
        }
        Make("BGM").AddComponent<AudioSource>().gameObject.AddComponent<BGMControl>();

        var manager = Make("GameManager");
        if (!skip)
        {
            var move = manager.AddComponent<CameraMove>();
            // The camera rises through y 3, 4 and 5 at x 9 and ends at the overview, with the same
            // rotation at each step.
            move.CameraPos = new[] { new Vector3(9, 3, -10), new Vector3(9, 4, -10), new Vector3(9, 5, -10), overview };
            move.CameraRot = new[] { look, look, look, look };
            move.Lights = lights;
            move.LightsFX = lightsFx.gameObject;
            move.Title = title;
            move.Camera = camera.gameObject;
            move.Player = player;
            move.ShadowUI = shadowUi;
            move.BottomWall = bottomWall;
            move.changeSceneText = changeSceneText;
        }
        var scenes = manager.AddComponent<MenuSceneSystem>();
        scenes.Camera = camera.gameObject;
        // Index 0 is the overview the intro ends on; the other two are closer views at different
        // angles.
        scenes.CameraPos = new[] { overview, new Vector3(6, 5, -3), new Vector3(2.5f, 5, -6) };
        scenes.CameraRot = new[] { look, new Vector3(0, -90, 0), Vector3.zero };
        scenes.info = info;
        scenes.canvas = views;
        var walker = manager.AddComponent<MenuCharacterControl>();
        walker.GameManager = scenes;
        walker._2DWalk = walk;
        walker.Player = player;
        // The walker is kept within z -6 to 0 and x 0 to 5.
        walker.MinPosZ = -6;
        walker.MaxPosZ = 0;
        walker.MinPosX = 0;
        walker.MaxPosX = 5;
        var doorUi = manager.AddComponent<ChangeShadowUI>();
        doorUi.UIFrontShadows = new[] { doors[0], doors[1] };
        doorUi.UISideShadows = new[] { doors[2] };
        doorUi.DoorOpen = new Material("DoorOpen");
        doorUi.DoorClosed = closed;
        doorUi.DoorLocked = new Material("DoorLocked");
        doorUi.Player = player;
        doorUi.BlackTop = blackTop.gameObject;
        manager.AddComponent<LevelSystem>();
        var fov = manager.AddComponent<FOVlerp>();
        fov.MainCamera = camera;
        fov.MaxFOV = 60;
        fov.MinFOV = 40;
        manager.AddComponent<Clap>().clap = clapSound;
        // These five behaviours run from the start only with skip.
        foreach (var b in new MonoBehaviour[] { scenes, walker, doorUi, fov, manager.GetComponent<Clap>() })
        {
            b.enabled = skip;
        }
    }
}
