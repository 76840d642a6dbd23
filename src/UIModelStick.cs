/*
 * Sets up and spins the preview stick model shown in the unlock screens. Awake caches the stick's
 * cube, its two end cylinders, the rigidbody and the trail on the right cylinder. SetData then
 * applies one unlock config at a time: a stick config sets length and spin speed, a skin config
 * restyles the model and camera background, and a decoration config replaces the ornaments on both
 * cylinders. FixedUpdate keeps turning the rigidbody at the speed the last stick config stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using renrivel;

public class UIModelStick : MonoBehaviour
{

    Rigidbody Rigidbody;
    TrailRenderer TrailRenderer;

    Transform StickGo;
    Transform StickCube;
    Transform RightCylinder;
    Transform LeftCylinder;


    /// <summary>
    /// Spin rate in degrees per second around Y. It stays zero until a STICK config arrives, so the
    /// model does not turn before then.
    /// </summary>
    Vector3 AngleVelocity;

    // Use this for initialization
    void Awake()
    {

        // These lookups assume this exact child hierarchy; a missing child leaves a null that
        // fails later in SetData.
        StickGo = transform.Find("PlayerCube");
        StickCube = StickGo.Find("Cube");
        RightCylinder = StickGo.Find("cylinder1");
        LeftCylinder = StickGo.Find("cylinder");
        Rigidbody = GetComponentInChildren<Rigidbody>();

        TrailRenderer = RightCylinder.GetComponentInChildren<TrailRenderer>();
        
    }

    /// <summary>
    /// Decoration instances from the last DECORATION call, kept so the next call can destroy them
    /// before adding new ones.
    /// </summary>
    List<GameObject> Decos = new List<GameObject>();

    public void SetData(GameConfigUnlock gameConfigUnlock)
    {
        // Resetting rotation moves the right cylinder at once, so the trail is cleared afterwards
        // so that the jump leaves no streak.
        Rigidbody.rotation = transform.rotation = Quaternion.identity;
        StartCoroutine(ClearLine());
        switch (gameConfigUnlock.subType)
        {
            case GameConfigUnlock.SUBTYPE.STICK:
                int len = gameConfigUnlock.length;
                StickCube.localScale = new Vector3(len, StickCube.localScale.y, StickCube.localScale.z);
                // Centres the cube at half the length so it spans from 0 to len. For example,
                // length 4 gives scale x 4, cube at x 2 and the right cylinder at x 4. Both
                // positions set z to 0.
                StickCube.localPosition = new Vector3(len / 2f, StickCube.localPosition.y);
                RightCylinder.localPosition = new Vector3(len, 0);

                AngleVelocity = new Vector3(0, gameConfigUnlock.angular, 0);
                break;
            case GameConfigUnlock.SUBTYPE.SKIN:
                GameSceneMgr.GetSingleton().UpdateSkin(gameConfigUnlock, transform);
                Color color;
                // The prefab field holds a colour string here. If it does not parse, the camera
                // background stays unchanged.
                if (ColorUtility.TryParseHtmlString(gameConfigUnlock.prefab, out color))
                {
                    GetComponentInChildren<Camera>().backgroundColor = color;
                }
                break;
            case GameConfigUnlock.SUBTYPE.DECORATION:
                Decos.ForEach(d => GameObject.Destroy(d));
                Decos.Clear();
                // An empty prefab name just leaves the stick without decorations after the clear
                // above.
                if (!string.IsNullOrEmpty(gameConfigUnlock.prefab))
                {
                    GameObject decoPrefab = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level", gameConfigUnlock.prefab);
                    // The same prefab is instantiated once under each cylinder with local
                    // placement, so both ends get the ornament.
                    var go = GameObject.Instantiate(decoPrefab, RightCylinder, false);
                    go.transform.SetLayer(11);
                    Decos.Add(go);
                    go = GameObject.Instantiate(decoPrefab, LeftCylinder, false);
                    go.transform.SetLayer(11);
                    Decos.Add(go);
                }
                break;
        }
    }
    IEnumerator ClearLine()
    {
        // Clears once on each of the next two frames, after the rotation reset has taken effect.
        yield return null;
        TrailRenderer.Clear();
        yield return null;
        TrailRenderer.Clear();

    }

    // Update is called once per frame
    void Update()
    {

    }



    void FixedUpdate()
    {
        // Applies the spin step by step. For example, 90 degrees per second at a 0.02 s step turns
        // 1.8 degrees each physics step.
        Quaternion deltaRotation = Quaternion.Euler(AngleVelocity * Time.deltaTime);
        Rigidbody.MoveRotation(Rigidbody.rotation * deltaRotation);
    }
}
