// The level scenes, made in code as the scene files would hold them. Each surface has its own region of
// the 2D world; its ground and walls are boxes on the Ground layer.
using TouchControlsKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Layer index 8; the masks built as 1 &lt;&lt; Ground (256) make Collision and SignControl
    /// probe only this layer.
    /// </summary>
    private const int Ground = 8;

    /// <summary>
    /// Adds a child at local (x, y) on the Ground layer with a box collider of the given size. For
    /// example, GroundLeft at (-6, -1) with size 16 by 2 spans x -14 to 2, and its top is at y 0.
    /// </summary>
    private static void Box(GameObject parent, string name, float x, float y, float width, float height)
    {
        var box = Make(name, parent, x, y);
        box.layer = Ground;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    private static ParticleSystem Particle(string name, GameObject parent) => Make(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// Builds one player body for a surface and returns its Movement so the level can pass it to
    /// SceneSystem, the shooters and the camera. rebir_pos is the start point.
    /// </summary>
    private static Movement Ball(GameObject surface, SURFACE kind, Vector3 start, RippleEffect ripple)
    {
        var ball = Make("ball", surface, start.x, start.y);
        ball.tag = "Player";
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        var move = ball.AddComponent<Movement>();
        move.MySurface = kind;
        move.speed = 7;
        move.jumpForce = 14;
        move.slideSpeed = 3;
        move.dashSpeed = 20;
        // The chained assignment sets all three flags to true.
        move.sk_wallGrab = move.sk_dash = move.canMove = true;
        move.rebir_pos = start;
        move.DeadLine_pos = new Vector3(0, -6, 0);
        move.rippleEffect = ripple;
        move.BeforeRebirth = new UnityEvent();
        // Each time BeforeRebirth is invoked, it calls CanDashAgain on this same Movement.
        move.BeforeRebirth.AddListener(move.CanDashAgain);
        move.dashParticle = Particle("Dash", ball);
        move.jumpParticle = Particle("Jump", ball);
        move.wallJumpParticle = Particle("WallJump", ball);
        // The slide particle sits one level deeper than the others, under its own holder child.
        move.slideParticle = Particle("Slide", Make("SlideHolder", ball));
        move.deathParticle = Particle("Death", ball);
        ball.AddComponent<Collision>().groundLayer = 1 << Ground;
        ball.AddComponent<BetterJumping>();
        // Only the Front and Side bodies get an Animator and AnimControl.
        if (kind != SURFACE.Bottom)
        {
            ball.AddComponent<Animator>();
            ball.AddComponent<AnimControl>();
        }
        var sign = Make("Sign", ball).AddComponent<SignControl>();
        sign.groundLayer = 1 << Ground;
        sign.RRight = Make("Right", sign.gameObject).AddComponent<SpriteRenderer>();
        sign.RFalse = Make("False", sign.gameObject).AddComponent<SpriteRenderer>();
        return move;
    }

    /// <summary>
    /// A root object with zero gravity, so it keeps its set velocity, and a 0.2-radius trigger
    /// collider. This one object is handed to both shooters.
    /// </summary>
    private static GameObject Bullet()
    {
        var bullet = Make("Bullet");
        bullet.outsideScene = true;
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        var collider = bullet.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        bullet.AddComponent<Bullet>();
        return bullet;
    }

    /// <summary>
    /// levelNum is the scene's index in Scenes.Names, so Level1 gives 1. The surfaces live in
    /// separate regions: Front at the origin, Side at x 100 and Bottom at x 200.
    /// </summary>
    private static void Level(int levelNum)
    {
        var camera = MakeCamera(0, 2, -20);
        camera.gameObject.AddComponent<SetCamera>();
        var view = camera.gameObject.AddComponent<CameraViewControl>();
        view.width = 8;
        view.height = 5;
        var ripple = camera.gameObject.AddComponent<RippleEffect>();
        Make("Joystick0").AddComponent<TCKJoystick>();
        Make("JumpButton0").AddComponent<TCKButton>();
        Make("GhostTrail").AddComponent<GhostTrail>();
        var bullet = Bullet();

        var front = Make("Front");
        Box(front, "LeftWall", -15, 4, 2, 12);
        Box(front, "GroundLeft", -6, -1, 16, 2);
        // GroundLeft ends at x 2 and GroundRight starts at x 6. The Dip fills x 2 to 6 with its
        // top at y -2, which leaves a 4-wide step 2 units below the ground top at y 0.
        Box(front, "Dip", 4, -3, 4, 2);
        Box(front, "GroundRight", 10, -1, 8, 2);
        Box(front, "RightWall", 17, 4, 2, 12);
        // The ball starts half a unit above GroundLeft's top.
        var frontBall = Ball(front, SURFACE.Front, new Vector3(-5, 0.5f), ripple);
        var shooter = Make("Shooter", front, 15.5f, 4).AddComponent<Shooter>();
        shooter.gameObject.AddComponent<BoxCollider2D>();
        shooter.player = frontBall.gameObject;
        shooter.bullet = bullet;
        // Bullets fly left at 20 units a second and appear 0.8 left of the shooter. The shooter is
        // at x 15.5, just inside the right wall's inner face at x 16.
        shooter.speed = new Vector2(-20, 0);
        shooter.offset = new Vector3(-0.8f, 0);
        // An empty marker that is given to LevelClear as Final.
        var final = Make("Final", front, 12, 0.5f);
        var book = Make("Book", front, -3, 0.5f);
        book.AddComponent<BoxCollider2D>().isTrigger = true;
        // The script name is built from the level number, such as "Level1".
        book.AddComponent<Book>().scriptName = "Level" + levelNum;

        // The third argument of Make is x, so the Side region sits at world (100, 0, 0), and its
        // children's positions are relative to it.
        var side = Make("Side", null, 100);
        Box(side, "Ground", 0, -1, 20, 2);
        Box(side, "Obstacle", 0, 3, 4, 2);
        Box(side, "LeftWall", -11, 4, 2, 16);
        Box(side, "RightWall", 11, 4, 2, 16);
        var sideBall = Ball(side, SURFACE.Side, new Vector3(0, 0.5f), ripple);

        var bottom = Make("Bottom", null, 200);
        // The walls' inner faces are at ±10, which leaves a 20 by 20 floor around the region's
        // origin.
        Box(bottom, "North", 0, 11, 24, 2);
        Box(bottom, "South", 0, -11, 24, 2);
        Box(bottom, "West", -11, 0, 2, 24);
        Box(bottom, "East", 11, 0, 2, 24);
        Box(bottom, "Pillar", -1, 0, 1, 2);
        var bottomBall = Ball(bottom, SURFACE.Bottom, Vector3.zero, ripple);
        var bottomShooter = Make("BottomShooter", bottom, 3, 0).AddComponent<BottomShooter>();
        bottomShooter.gameObject.AddComponent<BoxCollider2D>();
        bottomShooter.player = bottomBall.gameObject;
        bottomShooter.bullet = bullet;
        // The camera follows the Front ball, which matches Front being the starting surface in
        // SceneSystem.
        view.player = frontBall.gameObject;

        var canvas = Make("Canvas");
        var blackTop = MakeBlackTop(canvas, 1);
        blackTop.gameObject.AddComponent<FadeForBlackTop>().enabled = false;
        blackTop.gameObject.AddComponent<StartGame>().BlackTop = blackTop.gameObject;
        var story = Make("StoryPlayer").AddComponent<StoryPlayer>();
        story.text = MakeText("Story", canvas);
        var endAnimation = Make("EndAnimation", canvas, active: false);
        Make("BackButton", endAnimation);

        var manager = Make("SceneManager");
        var surfaces = manager.AddComponent<SceneSystem>();
        // This order must match SURFACE, because SceneSystem indexes these arrays by the current
        // surface's number.
        surfaces.Movements = new[] { frontBall, sideBall, bottomBall };
        surfaces.Camera = camera.gameObject;
        // These are world positions. The Side camera sits at x 120 and is turned -90 about y, so
        // it looks along -x toward the region at x 100. The Bottom camera sits at y 20 and is
        // pitched 90 about x, so it looks straight down.
        surfaces.CameraPos = new[] { new Vector3(0, 2, -20), new Vector3(120, 2, 0), new Vector3(200, 20, 0) };
        surfaces.CameraRot = new[] { Vector3.zero, new Vector3(0, -90, 0), new Vector3(90, 0, 0) };
        var levels = manager.AddComponent<LevelSystem>();
        levels.LevelNum = levelNum;
        var clear = manager.AddComponent<LevelClear>();
        clear.Player = frontBall.gameObject;
        clear.Final = final;
        clear.EndAnimation = endAnimation;
        // Program's Tap runs this action when an object named BackButton exists.
        Buttons["BackButton"] = levels.LoadMenu;

        var pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.endOneGame = endAnimation;
        Make("PauseButton", pause.gameObject);
        var root = Make("Root", pause.gameObject, active: false);
        Make("Background", root).AddComponent<Image>();
        MakeText("Title", root, "暂停");
        // Each button gets a label showing its own name. The actions below are registered under
        // those same names for Tap.
        foreach (var name in new[] { "Continue", "Restart", "BackToTitle", "Exit" })
        {
            var button = Make(name, root);
            button.AddComponent<Image>();
            MakeText("Label", button, name);
        }
        Buttons["Continue"] = pause.ContinueGame;
        Buttons["Restart"] = pause.RestartGame;
        Buttons["BackToTitle"] = pause.BackToTitle;
        Buttons["Exit"] = pause.ExitGame;

        var lines = Make("Lines").AddComponent<LineRenderControl>();
        // Each surface gets a holder with a Line and a RedLine renderer, both inactive at the
        // start.
        foreach (var name in new[] { "Front", "Side", "Bottom" })
        {
            var pair = Make(name, lines.gameObject);
            Make("Line", pair, active: false).AddComponent<LineRenderer>();
            Make("RedLine", pair, active: false).AddComponent<LineRenderer>();
        }
    }
}
