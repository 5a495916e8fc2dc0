/*
 * Walks the menu character toward a clicked wall point along one axis: z in scene 1 and x in scene
 * 2, as read from GameManager's nowScene. A click raycast onto a wall named FrontWall or SideWall
 * becomes a pending target. That target is committed only after 0.2 s pass with no further click,
 * so the second click of a double click, which MenuSceneSystem uses to return to scene 0, does not
 * move the character. Stop cancels walking by pulling both targets onto the current position.
 */
using UnityEngine;

public class MenuCharacterControl : MonoBehaviour
{
    private static readonly int ToWalk = Animator.StringToHash("ToWalk");

    public MenuSceneSystem GameManager;
    public Animator _2DWalk;
    public GameObject Player;
    public float Speed = 1f;
    public float MaxPosX = 1;
    public float MaxPosZ = 1;
    public float MinPosX = 1;
    public float MinPosZ = 1;
    /// <summary>
    /// Copied from GameManager after the click handling in Update, so clicks are judged against the
    /// previous frame's scene.
    /// </summary>
    private int nowScene;


    private float targetZ;
    private float targetX;

    private MenuSceneSystem _sceneSystem;
    private float _lastClickTime;
    
    private float _nextX;
    private float _nextZ;

    
    private void Start()
    {
        _sceneSystem = GetComponent<MenuSceneSystem>();
        targetZ = Player.transform.position.z;
        targetX = Player.transform.position.x;
        _nextZ = Player.transform.position.z;
        _nextX = Player.transform.position.x;
    }

    private float CalcAxis(float cur, float dest)
    {
        // Returns a step direction with a 0.1 dead zone: from cur 2, dest 2.05 gives 0, dest 2.3
        // gives 1 and dest 1.7 gives -1.
        return dest > cur + 0.1f ? 1 : dest < cur - 0.1f ? -1 : 0;
    }

    public bool ReachedTarget()
    {
        // Only the active scene's axis is compared, within the same 0.1 tolerance as CalcAxis;
        // scene 0 and any other value give false.
        if (nowScene == 1) return Mathf.Abs(Player.transform.position.z - targetZ) <= 0.1f;
        if (nowScene == 2) return Mathf.Abs(Player.transform.position.x - targetX) <= 0.1f;

        return false;
    }

    public void Stop()
    {
        _2DWalk.SetBool(ToWalk, false);
        // Setting committed and pending targets to the current position keeps the next commit in
        // Update from restarting the walk.
        _nextZ = targetZ = Player.transform.position.z;
        _nextX = targetX = Player.transform.position.x;
    }

    
    private void Update()
    {
        var sinceLastClick = Time.time - _lastClickTime;
        if (sinceLastClick > 0.2f)
        {
            targetX = _nextX;
            targetZ = _nextZ;
        }

        if (_sceneSystem.nowScene == 0)
        {
            // In the menu the targets are pinned together and the click time is pushed 0.2 s ahead
            // each frame, so no click is raycast or committed until about 0.4 s after leaving it.
            _lastClickTime = Time.time + 0.2f;
            _nextX = targetX;
            _nextZ = targetZ;
            sinceLastClick = 0f;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (nowScene == 1 || nowScene == 2)
            {
                if (sinceLastClick > 0.2f)
                {
                    RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition));
                
                    foreach (RaycastHit hit in hits)
                    {
                        // If the ray crosses several walls, the last one in the returned array
                        // wins; x and z are both stored because the scene decides which is used.
                        if (hit.transform.name == "FrontWall" || hit.transform.name == "SideWall")
                        {
                            _nextX = hit.point.x;
                            _nextZ = hit.point.z;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            _lastClickTime = Time.time;
        }
        
        nowScene = GameManager.nowScene;
        if (nowScene == 0)
        {
            return;
        }

        if (nowScene == 1)
        {
            float dir = CalcAxis(Player.transform.position.z, targetZ);
            
            // At a bound the method returns before touching animation or position, so the player
            // halts but keeps its previous animation state.
            if (dir < 0 && Player.transform.position.z <= MinPosZ)
            {
                return;
            }
            
            if (dir > 0 && Player.transform.position.z >= MaxPosZ)
            {
                return;
            }

            if (dir != 0)
            {
                _2DWalk.SetBool(ToWalk, true);
            }
            else
            {
                _2DWalk.SetBool(ToWalk, false);
            }

            if (dir < 0 && Player.transform.localEulerAngles.y != 180)
            {
                Player.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            
            if (dir == 0 && Player.transform.localEulerAngles.y != 90)
            {
                Player.transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            
            if (dir > 0 && Player.transform.localEulerAngles.y != 0)
            {
                Player.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            
            // dir is -1, 0 or 1, so the player moves one world unit per second.
            Player.transform.position += new Vector3(0, 0, dir) * Time.deltaTime;
            return;
        }

        if (nowScene == 2)
        {
            float dir = CalcAxis(Player.transform.position.x, targetX);
            
            if (dir < 0 && Player.transform.position.x <= MinPosX)
            {
                return;
            }
            
            if (dir > 0 && Player.transform.position.x >= MaxPosX)
            {
                return;
            }

            if (dir != 0)
            {
                _2DWalk.SetBool(ToWalk, true);
            }
            else
            {
                _2DWalk.SetBool(ToWalk, false);
            }

            if (dir > 0 && Player.transform.localEulerAngles.y != 90)
            {
                Player.transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            
            if (dir == 0 && Player.transform.localEulerAngles.y != 0)
            {
                Player.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            
            if (dir < 0 && Player.transform.localEulerAngles.y != -90)
            {
                Player.transform.localEulerAngles = new Vector3(0, -90, 0);
            }
            
            Player.transform.position += new Vector3(dir, 0, 0) * Time.deltaTime;
            return;
        }
        
        _2DWalk.SetBool(ToWalk, false);


    }
}
