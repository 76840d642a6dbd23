/*
 * Drives the player's stick, which spins around one end over a grid of tiles. StartPlay loads its
 * visuals, settles length and angular speed, lists obstacles and starts Lengthen, which drops the
 * stick in and grows it before rotation begins. FixedUpdate turns the kinematic body; a tap in
 * Update moves the pivot to the far end if that end lands on a tile, and a miss ends fever, wins a
 * bonus level or kills the player. When no obstacle stays standing, EndAnim shrinks the stick and
 * reports success. PlayerFeverA drives GenerateFlower and Enforce for the timed fever.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Caldetro.Proto.Yami;
using System;
using renrivel;
using UnityEngine.SceneManagement;

public class PlayerCube : MonoBehaviour
{
    public GameObject Cube;
    public GameObject Tree;
    public Transform Obstacle;
    /// <summary>
    /// Starts at a tenth of Obstacle's child count and drops by one for each obstacle cleared.
    /// </summary>
    private int ObstacleClearCount;
    /// <summary>
    /// Set on death and cleared on success; while set, StartPlay counts obstacles already lying
    /// below -0.8 as cleared, so a restart after dying does not score them again.
    /// </summary>
    private bool isDeadAfter = false;
    // 是否可以旋转
    public bool IsRotating = false;
    private bool IsSuccess = false;
    private bool IsStarted = false;
    /// <summary>
    /// True until the tutorial key exists: taps are ignored until FixedUpdate has turned the stick
    /// through TargetAngle degrees, then time is paused so the next tap resumes it.
    /// </summary>
    private bool IsBlockAction = false;
    // 旋转方向 1.右 -1.左
    int Dir = 1;
    public float AngleSpeed = 50f;
    public float NormalLength = 3f;
    public float LargeLength = 5f;
    public float FeverTime = 20f;
    private float Angle = 0.0f;
    /// <summary>
    /// Local height the stick returns to after StartPlay lifts it by 30.
    /// </summary>
    private float OriginY;
    // 角速度
    public Vector3 m_EulerAngleVelocity = new Vector3(0, 200f, 0);
    public bool IsDead { get; set; }
    /// <summary>
    /// Grid cells in the parent's local XZ; a tap only keeps the new pivot if its truncated
    /// position is one of these.
    /// </summary>
    public List<Vector2> Tiles = new List<Vector2>();
    private bool IsStartRotion = false;
    private float startAngle = 0;
    private Rigidbody Rigidbody;
    /// <summary>
    /// Above 1 means fever: it marks score events as bonus and turns a missed tap into the end of
    /// fever instead of a death.
    /// </summary>
    public int ScoreBonus = 1;
    private int LevelBonus = 1;
    //转向气泡
    public Transform LeftCylinder;
    public Transform RightCylinder;
    public GameObject LeftVfx;
    public GameObject RightVfx;

    private float TargetAngle = 360;

    /// <summary>
    /// Standing obstacles under Obstacle, flowers excluded; an entry moves to ClearedObstacles once
    /// it is hit or sinks below -0.8.
    /// </summary>
    private List<Transform> Obstacles = new List<Transform>();
    private List<Transform> ClearedObstacles = new List<Transform>();

    public Vector3 GetPlayerCameraPos()
    {
        // Flattens the player to height 0 and backs off along the camera's forward by CamDis, so
        // the camera keeps its angle while following.
        return new Vector3(transform.position.x, 0, transform.position.z) - Camera.main.transform.forward * GameConst.CamDis;
    }

    public Color OriginColor;

    /// <summary>
    /// Reactivates the object hidden by EndAnim and rebuilds everything through StartPlay;
    /// isDeadAfter from the last run decides whether fallen obstacles are skipped.
    /// </summary>
    public void Restart()
    {
        gameObject.SetActive(true);
        IsDead = false;
        StartPlay();
    }

    void Awake()
    {
        GameUtil.DestoryAllChildren(transform);
    }

	// Use this for initialization
	void Start ()
	{
	    // PlayerFeverA sits on this object so it receives the same collisions as OnCollisionEnter
	    // here.
	    gameObject.AddComponent<PlayerFeverA>();

	    IsBlockAction = !PlayerPrefs.HasKey("TutorialFinish");

	    // Kinematic so only MoveRotation in FixedUpdate turns it while it still reports
	    // collisions; ContinuousSpeculative is a continuous mode Unity allows for kinematic
	    // bodies, helping a fast spin not pass through obstacles.
	    Rigidbody = gameObject.AddComponent<Rigidbody>();
	    Rigidbody.isKinematic = true;
	    Rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
	    StartPlay(); 
    }

    void StartPlay()
    {
        // Remember the resting height, then start 30 units higher; Lengthen lowers it back to
        // OriginY.
        OriginY = transform.localPosition.y;
        transform.localPosition += new Vector3(0, 30, 0);

        GameUtil.DestoryAllChildren(transform);

        var template = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level/PlayerCube");
        var playerCube = Instantiate(template, transform, false);
        Cube = playerCube.transform.Find("Cube").gameObject;
        LeftCylinder = playerCube.transform.Find("cylinder");
        RightCylinder = playerCube.transform.Find("cylinder1");
        var deco = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentDeco();
        // The decoration prefab, when set, is added to both end cylinders.
        if (!String.IsNullOrEmpty(deco.prefab))
        {
            var prefab = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level", deco.prefab);
            Instantiate(prefab, LeftCylinder, false);
            Instantiate(prefab, RightCylinder, false);

        }
	    LeftVfx = playerCube.transform.Find("cylinder/effect_tuowei02").gameObject;
	    RightVfx = playerCube.transform.Find("cylinder1/effect_tuowei02").gameObject;
	    LeftVfx.SetActive(false);
	    RightVfx.SetActive(false);

        // Both cylinders start at the pivot; UpdateCube spreads them apart as the stick grows.
        if (LeftCylinder != null)
        {
            LeftCylinder.transform.localPosition = Vector3.zero;
        }
        if (RightCylinder != null)
        {
            RightCylinder.transform.localPosition = Vector3.zero;
        }
	    if (playerCube.GetComponentInChildren<MeshRenderer>() != null)
	    {
	        // Read from the shared material, which SetRendererColor leaves alone, so this colour
	        // survives fever and death tinting.
	        OriginColor = playerCube.GetComponentInChildren<MeshRenderer>().sharedMaterial.color;
	    }

        var stick = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentStick();
        NormalLength = stick.length;
        AngleSpeed = MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).angular;

	    uint exp = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp;
        if (MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().IsFeverModeA)
        {
            LevelBonus = Math.Max(LevelBonus, MonoBehaviourSingleton<GameUser>.GetSingleton().GetLevelInfo(0).scoreBonus);
            if (exp > 4)
            {
                // Cycles every four levels, e.g. exp 6: (6-1)%4 = 1, giving length 4 and speed
                // 190.
                NormalLength = 3 + (exp - 1) % 4;
                AngleSpeed = 210 - (exp - 1) % 4 * 20f;
            }
            else
            {
                AngleSpeed = 210;
                NormalLength = 3;
            }
        }
	    // The finger hint appears on the first level, and in mode A also when exp is 1.
	    if (exp == 0 || (MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().IsFeverModeA && exp == 1))
        {
            MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<IUIWidget>("UI_Finger", "");
        }

        // These fixed values take over from those set above; a debug build then uses Debugger's
        // values, and a bonus-score level wins last with speed 220 and length 4.
        AngleSpeed = 200;
        NormalLength = 6;
        if (Debug.isDebugBuild)
        {
            AngleSpeed = MonoBehaviourSingleton<Debugger>.GetSingleton().PlayerAngleSpeed;
            NormalLength = MonoBehaviourSingleton<Debugger>.GetSingleton().PlayerNormalLength;
            LargeLength = MonoBehaviourSingleton<Debugger>.GetSingleton().PlayerFeverLength;
        }
        if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
        {
            AngleSpeed = 220;
            NormalLength = 4;
        }

        // Fever length is always three past the final normal length, e.g. 6 gives 9.
        LargeLength = NormalLength + 3;

        // Degrees per second around Y; FixedUpdate multiplies it by Dir.
        m_EulerAngleVelocity = new Vector3(0, AngleSpeed, 0);
	    ObstacleClearCount = Obstacle.childCount / 10;
        transform.Rotate(Vector3.up, 90);

	    ClearedObstacles.Clear();
	    Obstacles.Clear();
	    // Flowers are parented under Obstacle too, so they are left out of the list that decides
	    // level completion.
	    foreach (Transform child in Obstacle)
	    {
	        if (child.GetComponent<Flower>() == null)
	        {
	            Obstacles.Add(child);
	        }
	    }
	    if (isDeadAfter)
	    {
	        for (int i = Obstacles.Count - 1; i >= 0; i--)
	        {
	            Transform child = Obstacles[i];
	            if (child.localPosition.y < -0.8f)
	            {
	                ObstacleClearCount--;
	                Obstacles.RemoveAt(i);
	                ClearedObstacles.Add(child);
	            }
	        }
	    }
	    
        StartCoroutine(Lengthen());
        if (SceneManager.GetActiveScene().name == "Test")
        {
            Camera.main.transform.position = GetPlayerCameraPos();
        }

	    ObdetecSDK.LogMainPageShow();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsRotating)
        {
            if (Input.GetButtonDown("Fire1") && IsBlockAction == false)
            {
                // Resumes from the pause FixedUpdate sets at the end of the tutorial spin.
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                }

                MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI_Finger");

                // Pivot swap: flip the cube to the other side and move the object one stick length
                // along right times Dir, so the far end becomes the new pivot.
                Cube.transform.localPosition *= -1;
                transform.position += transform.right * Cube.transform.localScale.x * Dir;
                // Integer casts truncate toward zero, e.g. local (2.7, -1.2) checks tile (2, -1);
                // no matching tile undoes the swap.
                if (!Tiles.Contains(new Vector2((int)transform.localPosition.x, (int)transform.localPosition.z)))
                {
                    Cube.transform.localPosition *= -1;
                    transform.position -= transform.right * Cube.transform.localScale.x * Dir;

                    // During fever a miss only zeroes FeverTime here and on each FeverMode
                    // component, so _Enforce leaves its countdown loops and shrinks the stick.
                    if (ScoreBonus > 1)
                    {
                        FeverTime = 0;
                        FeverMode[] feverModes = GetComponents<FeverMode>();
                        foreach (var feverMode in feverModes)
                        {
                            feverMode.FeverTime = 0;
                        }
                    }
                    else
                    {
                        // On a bonus-score level a miss ends the level as a success, with the same
                        // steps as clearing every obstacle.
                        if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
                        {
                            MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown = false;
                            IsSuccess = true;
                            IsRotating = false;
                            for (int i = Obstacle.childCount - 1; i >= 0; i--)
                            {
                                Flower flower = Obstacle.GetChild(i).GetComponent<Flower>();
                                flower?.DestroyMe();
                            }
                            PlayerPrefs.SetInt("TutorialFinish", 1);
                            MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI_TutorialTip");
                            SetRendererColor(OriginColor);
                            StopAllCoroutines();
                            StartCoroutine(EndAnim());
                        }
                        else
                        {
                            SetRendererColor(OriginColor);
                            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/Dead");
                            // Each collider gets a dynamic body of mass 0.5 so the stick's pieces
                            // fall apart under physics.
                            Collider[] colliderList = GetComponentsInChildren<Collider>();
                            foreach (var collider in colliderList)
                            {
                                Rigidbody rigidbody = collider.gameObject.AddComponent<Rigidbody>();
                                rigidbody.mass = 0.5f;
                            }
                            IsRotating = false;
                            IsDead = true;
                            LeftVfx.SetActive(false);
                            RightVfx.SetActive(false);
                            isDeadAfter = true;

                            // The first death pauses time and shows the death intro aimed at the
                            // far, swinging end; later deaths report failure after a one-second
                            // wait.
                            if (!PlayerPrefs.HasKey("DeathIntro"))
                            {
                                PlayerPrefs.SetInt("DeathIntro", 1);
                                Time.timeScale = 0;
                                var info = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIDeathIntro>("UI_DeathIntro");
                                info.SetPlayer(this, Dir > 0 ? RightCylinder : LeftCylinder);
                            }
                            else
                            {
                                StartCoroutine(SendDeadEvent());
                            }
                            MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI_TutorialTip");
                        }
                    }
                }
                else
                {
                    // Successful swap: the camera eases toward the new pivot over 2.5 seconds.
                    Vector3 playerCameraPos = GetPlayerCameraPos();
                    if (gameObject.GetComponent<iTween>() != null)
                    {
                        Destroy(gameObject.GetComponent<iTween>());
                    }
                    iTween.MoveTo(Camera.main.gameObject, playerCameraPos, 2.5f);
                    // Reversing Dir reverses the spin; with Dir 1 the left cylinder sits at the
                    // pivot and the right one a stick length out, and the reverse for -1.
                    Dir *= -1;
                    if (LeftCylinder != null)
                    {
                        LeftCylinder.localPosition = Dir > 0 ? Vector3.zero : new Vector3(-Cube.transform.localScale.x, 0);
                    }
                    if (RightCylinder != null)
                    {
                        RightCylinder.localPosition = Dir > 0 ? new Vector3(Cube.transform.localScale.x, 0) : Vector3.zero;
                    }
                }
            }
        }

        if (!IsSuccess)
        {
            UpdateObstacles();
            // A level is won when no non-flower obstacle remains standing while the player is
            // alive.
            if (Obstacles.Count == 0 && !IsDead)
            {
                if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel)
                {
                    MonoBehaviourSingleton<GameUser>.GetSingleton().isStartCountDown = false;
                }
                IsSuccess = true;
                IsRotating = false;
                isDeadAfter = false;

                for (int i = Obstacle.childCount - 1; i >= 0; i--)
                {
                    Flower flower = Obstacle.GetChild(i).GetComponent<Flower>();
                    flower?.DestroyMe();
                }
                PlayerPrefs.SetInt("TutorialFinish", 1);
                MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget("UI_TutorialTip");
                SetRendererColor(OriginColor);
                StopAllCoroutines();
                StartCoroutine(EndAnim());
            }
        }
    }

    void FixedUpdate()
    {
        if (IsRotating)
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step, e.g. 200°/s at 0.02 s turns 4°
            // per step.
            Quaternion deltaRotation = Quaternion.Euler(Dir * m_EulerAngleVelocity * Time.deltaTime);
            Rigidbody.MoveRotation(Rigidbody.rotation * deltaRotation);

            // Tutorial spin: with speed 200 the 360° target is reached after 1.8 s, then taps
            // unlock and time stops until the next tap.
            if (IsBlockAction && Angle < TargetAngle)
            {
                Angle += m_EulerAngleVelocity.y * Time.deltaTime;
                if (Angle >= TargetAngle)
                {
                    IsBlockAction = false;
                    Time.timeScale = 0;
                }
            }
        }
    }

    private IEnumerator SendDeadEvent()
    {
        yield return new WaitForSeconds(1);
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_Result, new CmdEvent.GameResultArgs() { Result = false }));
    }

    // 结束变短
    private IEnumerator EndAnim()
    {
        // Shrinks the stick to zero at 15 units per second (a 6-long stick takes 0.4 s), lifts it
        // to height 30 at 60 per second, hides it and reports a win.
        Vector3 target = new Vector3(0, Cube.transform.localScale.y, Cube.transform.localScale.z);
        while (Cube.transform.localScale.x > 0)
        {
            UpdateCube(target, 15f);
            yield return null;
        }
        LeftVfx.SetActive(false);
        RightVfx.SetActive(false);

        target = new Vector3(transform.localPosition.x, 30, transform.localPosition.z);
        while (transform.localPosition.y < 30)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 60f * Time.deltaTime);
            yield return null;
        }

        gameObject.SetActive(false);
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_Result, new CmdEvent.GameResultArgs() { Result = true }));
    }

    // 移除超出范围的障碍物
    private void UpdateObstacles()
    {
        // Reverse loop so RemoveAt skips nothing; each obstacle that sinks below -0.8 is counted
        // once, because it leaves the list, and scores only while the player is alive.
        for (int i = Obstacles.Count - 1; i >= 0; i--)
        {
            Transform child = Obstacles[i];

            if (child.localPosition.y < -0.8f)
            {
                ObstacleClearCount--;
                Obstacles.RemoveAt(i);
                ClearedObstacles.Add(child);
                if (!IsDead)
                {
                    ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_Score, new CmdEvent.GameScoreArgs() { Score = 1, IsBonus = ScoreBonus > 1 }));
                }
            }
        }
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        // Any object named with the Ob_ prefix counts as an obstacle; four shape prefixes pick the
        // suikuai3_2 debris effect, the rest suikuai1_2.
        if (collision.gameObject.name.StartsWith("Ob_"))
        {
            GameObject obstacle = collision.gameObject;
            if (collision.gameObject.name.StartsWith("Ob_ciqiu") || collision.gameObject.name.StartsWith("Ob_sijiaoxing") || collision.gameObject.name.StartsWith("Ob_tuoyuanzhu")
                || collision.gameObject.name.StartsWith("Ob_yuanhuan"))
            {
                UIUtil.LoadUI("suikuai3_2", obstacle.transform.position);

            }
            else
            {
                UIUtil.LoadUI("suikuai1_2", obstacle.transform.position);
            }

            // Moving it to y -10 and removing it from Obstacles here keeps UpdateObstacles from
            // scoring it a second time.
            obstacle.transform.position = new Vector3(0, -10, 0);
            ObstacleClearCount--;
            Obstacles.Remove(obstacle.transform);
            ClearedObstacles.Add(obstacle.transform);
            if (!IsDead)
            {
                ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_Score, new CmdEvent.GameScoreArgs() { Score = 1, IsBonus = ScoreBonus > 1 }));
            }
        }
    }

    bool IsInCameraFOV(Collider collider)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        return GeometryUtility.TestPlanesAABB(planes, collider.bounds);
    }

    // 逐渐变长 ======================================
    IEnumerator Lengthen()
    {
        // Drops at 60 units per second, so the 30-unit lift takes 0.5 s, then grows to
        // NormalLength at 5 per second; rotation and taps are enabled before the growth begins.
        IsStarted = true;
        Vector3 target = new Vector3(transform.localPosition.x, OriginY, transform.localPosition.z);
        while (transform.localPosition.y > OriginY)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, 60f * Time.deltaTime);
            yield return null;
        }
        IsRotating = true;
        target = new Vector3(NormalLength, Cube.transform.localScale.y, Cube.transform.localScale.z);
        while (Cube.transform.localScale.x < NormalLength)
        {
            UpdateCube(target, 5f);
            yield return null;
        }
    }

    public void Enforce()
    {
        StartCoroutine(_Enforce());
    }
    private IEnumerator _Enforce()
    {
        // Rotation stops while the stick grows to LargeLength at 5 per second, e.g. 6 to 9 in 0.6
        // s.
        IsRotating = false;
        ScoreBonus = 2;
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_FlowerHide, new CmdEvent.FlowerEventArgs() { Type = Flower.TYPE.DEFAULT }));
        SetRendererColor(Color.red);
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/Change");
        Vector3 target = new Vector3(LargeLength, Cube.transform.localScale.y, Cube.transform.localScale.z);
        while (Cube.transform.localScale.x < target.x)
        {
            UpdateCube(target, 5f);
            yield return null;
        }
        IsRotating = true;
        // FeverTime counts down in two phases, 20 s giving 15 s then a 5 s warning phase after the
        // FinFlowerHide event; a missed tap in Update zeroes it to cut both short.
        while (FeverTime > 5f)
        {
            FeverTime -= Time.deltaTime;
            yield return null;
        }
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_FinFlowerHide, new CmdEvent.FlowerEventArgs() { Type = Flower.TYPE.DEFAULT }));
        while (FeverTime > 0)
        {
            FeverTime -= Time.deltaTime;
            yield return null;
        }
        MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/Change");
        // Rotation pauses again while the stick shrinks back, then scoring and colour return to
        // normal.
        IsRotating = false;
        target = new Vector3(NormalLength, Cube.transform.localScale.y, Cube.transform.localScale.z);
        while (Cube.transform.localScale.x > target.x)
        {
            UpdateCube(target, 5f);
            yield return null;
        }
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_ResetFlower, new CmdEvent.FlowerEventArgs() { Type = Flower.TYPE.DEFAULT }));
        IsRotating = true;
        ScoreBonus = 1;
        SetRendererColor(OriginColor);
    }

    public void SetRendererColor(Color color)
    {
        // Writing material.color gives each renderer its own material instance, so the shared
        // material behind OriginColor is left untouched.
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.material.color = color;
        }
    }

    public void UpdateCube(Vector3 target, float maxDelta)
    {
        // Moves scale toward target by at most maxDelta per second, then recentres the cube at
        // half its length on the Dir side so the pivot end stays at the origin: length 4 with Dir
        // -1 puts the cube at -2 and the left cylinder at -4.
        Cube.transform.localScale = Vector3.MoveTowards(Cube.transform.localScale, target, maxDelta * Time.deltaTime);
        // 调整方块位置
        Cube.transform.localPosition = new Vector3(Cube.transform.localScale.x * Dir / 2, Cube.transform.localPosition.y);
        // 调整圆柱体位置
        if (LeftCylinder != null)
        {
            LeftCylinder.localPosition = Dir > 0 ? Vector3.zero : new Vector3(-Cube.transform.localScale.x, 0);
        }
        if (RightCylinder != null)
        {
            RightCylinder.localPosition = Dir > 0 ? new Vector3(Cube.transform.localScale.x, 0) : Vector3.zero;
        }
    }

    private Transform FindInDis(Transform target, Transform parent, float dis)
    {
        // Returns the first child of parent whose local XZ distance to target is below dis, or
        // null; distances are compared squared.
        Transform tmp = null;
        dis = dis * dis;
        for (int i = 0; i < parent.childCount; i++)
        {
            float x = target.localPosition.x - parent.GetChild(i).localPosition.x;
            float y = target.localPosition.z - parent.GetChild(i).localPosition.z;
            float sqrDis = x * x + y * y;
            if (sqrDis < dis)
            {
                tmp = parent.GetChild(i);
                break;
            }
        }
        return tmp;
    }
    
    public void GenerateFlower(int flowerCount, Vector3 position, float lifeTime, Flower.CollideCallback collideCallback, 
        Flower.TYPE type = Flower.TYPE.DEFAULT, int index = 0)
    {
        //生成花之前先开始抢占位置
        var template = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level", "Flower" + (type == Flower.TYPE.QUICK ? "Yellow" : ""));
        // Collects tiles within FLOWER_RADIUS of the player, comparing squared distances, then
        // shuffles them by random sort keys; pos must hold at least flowerCount tiles because
        // pos[i] is indexed directly.
        List<Vector2> pos = new List<Vector2>();
        Vector2 diff = new Vector2(transform.localPosition.x, transform.localPosition.z);
        double radius = MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.FLOWER_RADIUS;
        radius *= radius;

        foreach (var pair in Tiles)
        {
            if ((pair - diff).sqrMagnitude < radius)
            {
                pos.Add(pair);
            }
        }

        //洗牌
        pos = pos.OrderBy(p => GameUtil.Random.Next()).ToList();
        
        for (int i = 0; i < flowerCount; i++)
        {
            Flower flower = Instantiate(template).AddComponent<Flower>();
            flower.transform.SetParent(Obstacle);
            flower.transform.position = position;
            flower.LifeTime = lifeTime;
            flower.Type = type;
            flower.IsMoving = true;
            flower.Index = index;
            var acc = flower.gameObject.AddComponent<AccMovement>();
            acc.Acceleration = 10f;
            // Tiles are in parent-local space, so the parent's world position is added to reach
            // world coordinates.
            acc.Target = new Vector3(pos[i].x + transform.parent.position.x, 0, pos[i].y + transform.parent.position.z);
            // Two stages: the parabola carries the flower to 5 above its tile, then AccMovement
            // drops it to the ground; only then does it take the collide callback, so a flower
            // can't be caught mid-flight.
            acc.enabled = false;
            acc.CompleteCallback = () =>
            {
                flower.OnCollide = collideCallback;
                flower.IsMoving = false;
            };

            ParabolaMovement parabolaMovement = flower.gameObject.AddComponent<ParabolaMovement>();
            parabolaMovement.Target = new Vector3(pos[i].x + transform.parent.position.x, 5f, pos[i].y + transform.parent.position.z);
            parabolaMovement.CompleteCallback = () =>
            {
                acc.enabled = true;
            };
        }

        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_SpawnFlower, 
            new CmdEvent.FlowerEventArgs() { Type = type, Index = index}));
    }

    // 检查持续x.0倍特效是否结束
    public void CheckFeverEnd()
    {
        // Clears the bonus only when both the spin speed and the stick length are back to normal;
        // Approximately allows for float rounding.
        if (Mathf.Approximately(m_EulerAngleVelocity.y, AngleSpeed))
        {
            if (Mathf.Approximately(Cube.transform.localScale.x, NormalLength))
            {
                ScoreBonus = 1;
                SetRendererColor(OriginColor);
            }
        }
    }
}
