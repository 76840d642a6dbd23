/*
 * Loads level prefabs one after another under a shared map container and drives the main
 * orthographic camera between them. A level change instantiates the next map beside the previous
 * one, widens the camera over the old map, pans to the new one, zooms down onto its player and
 * only then destroys the old map. Camera moves and size changes run as iTween tweens when
 * animated, or are applied at once otherwise. Callbacks travel to the tween's completion handler
 * inside a hashtable. LastMap and CrtMap are shared state, so loading, unloading and camera calls
 * must follow that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using renrivel;

public class GameSceneMgr : MonoBehaviourSingleton<GameSceneMgr>
{
    public delegate void CallBack();

	/// <summary>
	/// Parent for every instantiated level; found in Awake by the object name "Map", which must
	/// exist in the scene.
	/// </summary>
	public Transform MapCtn { get; private set; }
	public Camera Camera { get; private set; }
	/// <summary>
	/// The map that was current before the latest LoadLevel, kept so the camera can pan away from
	/// it before UnLoadLevel destroys it.
	/// </summary>
	public GameObject LastMap { get; private set; }
	public GameObject CrtMap { get; private set; }

	public int CrtLevel;
	public CallBack AnimCallBack;

	SpriteRenderer GameBG;

    /// <summary>
    /// The camera size that fits a map whose scaled width equals BaseMapSize; OverlookMap and
    /// PlayCamRiseAnim scale it linearly with the map's width.
    /// </summary>
    public float BaseCameraOrthSize = 32;
	public int BaseMapSize = 34;
	public int MaxLevel = 24;

	void Awake ()
    {
		MapCtn = GameObject.Find ("Map").transform;
		Camera = Camera.main;
		GameBG = GameObject.Find ("bg_01").GetComponent<SpriteRenderer>();

		Camera.orthographicSize = GameConst.CamOrgSize;
	}

	public void PlayCamFeverStartAnim ()
    {
		// iTween calls ChangeCameraSize by name on this object each frame with the tweened value.
		Hashtable args = iTween.Hash ("from", Camera.orthographicSize, "to", GameConst.CamFeverSize, "time", GameConst.TimeCamFever, "onupdate", "ChangeCameraSize" );
		iTween.ValueTo (this.gameObject, args);
	}

	public void PlayCamFeverStopAnim ()
    {
		Hashtable args = iTween.Hash ("from", Camera.orthographicSize, "to", GameConst.CamOrgSize, "time", GameConst.TimeCamFever, "onupdate", "ChangeCameraSize" );
		iTween.ValueTo (this.gameObject, args);
	}

	public float PlayCamFallAnim(bool isAnim=false, CallBack cb=null)
    {
		// The size tween is started without a callback, so cb fires once, from the move tween,
		// which has the same duration.
		PlayCamSizeAnim (GameConst.CamOrgSize, isAnim, GameConst.TimeCamZoom);

		Vector3 pos = GetCrtPlayerCameraPos ();
		float tm = PlayCamMoveAnim (pos, isAnim, GameConst.TimeCamZoom, cb);
	
		return tm;
	}

	public float PlayCamRiseAnim(GameObject map, bool isAnim=false, float tm=0)
    {
		Rect rt = GetMapRect(map);
		float width = rt.width;

		// Worked example: a scaled width of 68 with the default fields gives 32 * 68 / 34 = 64,
		// times CamMaxSizeScale.
		PlayCamSizeAnim(BaseCameraOrthSize * width / (BaseMapSize) * GameConst.CamMaxSizeScale, isAnim, tm);

		return tm;
	}

	public void UpdateSkin(GameConfigUnlock skin)
    {
		UpdateSkin (skin, MapCtn);
	}

	public void UpdateSkin(GameConfigUnlock skin, Transform parent)
    {
		// The sprite name is built from the typeId: a typeId of 1000 loads "bg_01", and 1005 loads
		// "bg_06".
		Sprite sp = NBAssetBundleManager.GetSingleton ().LoadAsset<Sprite> ("ui", "bg_0" + (skin.typeId-999));
        GameBG.sprite = sp;

		UpdateMaterial (skin, parent);
	}

    public static void UpdateMaterial(GameConfigUnlock skin, Transform parent)
    {
		// "stone_tile 1" is listed before "stone_tile", so the prefix test below matches the
		// longer name first; swapping them would give both kinds of renderer the plain stone
		// material.
		string[] mns = new string[]{ "ground_tile", "stone_tile 1", "stone_tile", "GrassMaterial" };
		List<Material> mts = new List<Material>();
		foreach (string mn in mns)
        {
			// The bundle name is the skin's icon in lower case; mts keeps the same index order as
			// mns.
			mts.Add(NBAssetBundleManager.GetSingleton().LoadAsset<Material>(skin.icon.ToLower(), mn));
		}

		MeshRenderer[] mrs = parent.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer mr in mrs)
        {
			for (int i=0; i<mns.Length; ++i)
            {
				// StartsWith because a material name may carry a suffix such as " (Instance)". The
				// shared material is read, so no copy is made only to be replaced.
				if ( mr.sharedMaterial.name.StartsWith( mns[i] ) )
				{
					mr.material = mts[i];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns tm whether or not it animates, so callers can wait that long. Without animation the
	/// size and callback apply in the same frame.
	/// </summary>
	private float PlayCamSizeAnim(float toSize, bool isAnim=false, float tm=0, CallBack cb=null)
    {
		if (isAnim)
        {
			Hashtable args = iTween.Hash ("from", Camera.orthographicSize, "to", toSize, "time", tm, "onupdate", "ChangeCameraSize", "oncomplete", "OnCamTweenEnd", "oncompleteparams", iTween.Hash("value", cb), "oncompletetarget", this.gameObject );
			iTween.ValueTo (this.gameObject, args);
		}
        else
        {
			Camera.orthographicSize = toSize;
			if (cb!=null)
            {
				cb ();
			}
		}

		return tm;
	}

	void Start ()
    {
		// No map exists yet, so LastMap stays null and the camera is placed over the first map
		// instantly.
		PreChgNextLevel(false);
	}

	int GetNextLevel()
    {
		uint exp = MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp;
		// With no experience, level 0 is loaded instead of a random pick.
		if (exp == 0)
        {
			return 0;
		}

		if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsBonusScoreLevel && exp == 4)
        {
			exp = 12;
		}

		int level = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetRandomLevel((int)exp, MonoBehaviourSingleton<FireBaseMgr>.GetSingleton().IsFeverModeA);

		return level;
	}

	public void GameWin()
    {
		MonoBehaviourSingleton<GameUser>.GetSingleton().AddGroupLevelId(CrtLevel);
	}

	// 通过过关卡的方式升级
	public void ChgNextLevel(bool isAnim=true, CallBack cb=null)
    {
		StartCoroutine (AnimChgNextLevel (isAnim, cb));
	}

	public float PreChgNextLevel(bool isAnim=true, CallBack cb=null)
    {
		return AnimPreChgNextLevel (isAnim, cb);
	}

	private float AnimPreChgNextLevel(bool isAnim=true, CallBack cb=null)
    {
		LoadLevel (GetNextLevel ());

		// Right after LoadLevel, LastMap is the map just left, so the camera first overlooks it;
		// CrtMap is used only when there was no previous map.
		GameObject map = LastMap ?? CrtMap;
		float tm = PlayCamOverlookAnim (map, isAnim, cb);

		return tm;
	}

	public void PlayCamOverlookCrtMapAnim(bool isAnim=false, CallBack cb=null)
    {
		LoadLevel (GetNextLevel ());
		// The previous map is destroyed at once here, with no pan from it.
		UnLoadLevel ();

		PlayCamOverlookAnim (CrtMap, isAnim, cb) ;
	}

	public void ChgLevelById(int id)
    {
		LoadLevel (id);
		UnLoadLevel ();
		PlayCamOverlookAnim (CrtMap, false) ;
		ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(-59003, null));
    }

	private float PlayCamOverlookAnim(GameObject map, bool isAnim=false, CallBack cb=null)
    {
		this.PlayCamRiseAnim (map, isAnim, GameConst.TimeCamZoom);

		// The camera is pulled back along its own view direction by CamDis, then shifted to the
		// map's rotated centre.
		Vector3 pos = map.transform.position - Camera.transform.forward * GameConst.CamDis;
		pos += GetCenterPos (GetMapRect(map));

		float tm = PlayCamMoveAnim(pos, isAnim, GameConst.TimeCamZoom, cb);
		return tm;
	}

	private IEnumerator AnimChgNextLevel(bool isAnim=true, CallBack cb=null)
    {
		// The callback is held back until AnimAfterChgNextLevel finishes, rather than firing after
		// this first overlook.
		float tm = PreChgNextLevel( isAnim); 
		if (isAnim)
        {
			yield return new WaitForSeconds (tm + GameConst.TimeCamChgDelay);
		}

		AfterChgNextLevel (isAnim, cb);
	}

	public void AfterChgNextLevel(bool isAnim=false, CallBack cb=null)
    {
		StartCoroutine (AnimAfterChgNextLevel (isAnim, cb));
	}

	private IEnumerator AnimAfterChgNextLevel(bool isAnim=false, CallBack cb=null)
    {
		this.PlayCamRiseAnim (CrtMap, isAnim, GameConst.TimeCamChg);

		Vector3 pos = CrtMap.transform.position - Camera.transform.forward * GameConst.CamDis;
		pos += GetCenterPos (GetMapRect(CrtMap));

		float tm = PlayCamMoveAnim(pos, isAnim, GameConst.TimeCamChg);

		if (isAnim)
        {
			yield return new WaitForSeconds (tm + GameConst.TimeCamChgDelay);
		}

		tm = PlayCamFallAnim (isAnim);
		if (isAnim)
        {
			yield return new WaitForSeconds (tm);
		}

		// The old map is destroyed only after the camera has left it and settled on the new
		// player.
		UnLoadLevel ();
		SetMapState (GameConst.GameState.GameStart);

		if (cb != null)
        {
			cb ();
		}
	}

	private float PlayCamMoveAnim(Vector3 pos, bool isAnim=false, float tm=0, CallBack cb=null)
    {
		if (isAnim)
        {
			// The callback is wrapped under the key "value" because OnCamTweenEnd reads it from
			// there.
			Hashtable paras = iTween.Hash ("position", pos, "time", tm, "oncomplete", "OnCamTweenEnd", "oncompleteparams", iTween.Hash("value", cb), "oncompletetarget", this.gameObject );
			iTween.MoveTo (Camera.gameObject, paras);
		}
        else
        {
			Camera.transform.position = pos;
			if (cb!=null)
            {
				cb ();
			}
		}

		return tm;
	}

	void ChangeCameraSize(float newValue)
    {
		Camera.orthographicSize = newValue;
	}

	void OnCamTweenEnd(object obj)
    {
		// Expects the hashtable built in PlayCamSizeAnim or PlayCamMoveAnim; the callback inside
		// may be null.
		Hashtable tab = (Hashtable)obj;
		CallBack cb = (CallBack)tab["value"];
		if (cb!=null)
        {
			cb ();
		}
	}

	public void LoadLevel(int v)
    {
		GameObject go = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level", "Level"+v);

        GameConfigUnlock stick = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentStick();
		int curLevel = (int)MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.Exp;
		int count = stick.length;
		CrtLevel = v;

		LastMap = CrtMap;
		// CrtMap must be replaced before SetMapState, which acts on CrtMap's player.
		CrtMap = GameObject.Instantiate(go, MapCtn);
		SetMapState(GameConst.GameState.GameIdle);

		// 调整地图的位置
		Vector3 pos = new Vector3 ();
		if (LastMap != null)
        {
			// The first map sits at the origin. Each later one is offset from the previous by the
			// sum of both maps' rotated sizes, times LevelDisScale.
			pos += LastMap.transform.position + (GetRealSize (LastMap) + GetRealSize (CrtMap)) * GameConst.LevelDisScale;
		}

		CrtMap.transform.position = pos;

		// This picks a skin from 1000 to 1005 that changes every four experience points. For
		// example, exp 1 gives (0 % 6) + 5 = 5, so skin 1005. Exp 5 gives 1 + 5 = 6, which wraps
		// to 0, so skin 1000.
		int rnd = (curLevel-1) / 4;
		rnd %= 6;
		rnd += 5;
		if (rnd > 5)
        {
			rnd -= 6;
		}
		MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentSkin = rnd+1000;
		UpdateSkin (MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin ());
	}

	Vector3 GetRealSize(GameObject map)
    {
		Rect rt = GetMapRect (map);

		Vector3 rrt = new Vector3 (rt.width, 0, rt.height);
		// Rotating by 45 degrees about Y turns the map's width and height into a diagonal world
		// offset.
		rrt = Quaternion.Euler (0, 45, 0) * rrt;
		return rrt;
	}

	Vector3 GetCenterPos(Rect rt)
    {
		Vector3 rrt = new Vector3 (rt.x + rt.width/2, 0, rt.y + rt.height/2);
		rrt = Quaternion.Euler (0, 45, 0) * rrt;
		return rrt;
	}

	Rect GetMapRect(GameObject map)
    {
		Rect rt = map.GetComponent<GameLevel>().Rect;
		// All four fields are scaled by the same factor, so sizes and centres from this rect stay
		// consistent.
		rt.x *= 0.707f;
		rt.y *= 0.707f;
		rt.width *= 0.707f;
		rt.height *= 0.707f;

		return rt;
	}

	public void UnLoadLevel()
    {
		if (LastMap == null)
        {
			return;
		}

		// LastMap is destroyed but its reference is kept until the next LoadLevel overwrites it.
		GameObject.Destroy (LastMap);
	}

	void Update ()
    {
	}

	public void SetMapState(GameConst.GameState gs)
    {
		// Before the first LoadLevel there is no map or player, so any state request is ignored.
		if (CrtMap == null)
        {
			return;
		}

		switch (gs)
        {
		case GameConst.GameState.GameIdle:
			EnableMapPlayer (false);
			break;
		case GameConst.GameState.GameFocus:
			SetPlayerCameraPos ();
			break;
		case GameConst.GameState.GameStart:
			EnableMapPlayer (true);
			break;
		case GameConst.GameState.GameRevive:
			RelivePlayer ();
			break;
		case GameConst.GameState.GameOverlook:
			OverlookMap ();
			break;
		default:
			break;
		}
	}
		

	void OverlookMap()
    {
		Rect rt = GetMapRect(CrtMap);
		float width = rt.width;

		Camera.orthographicSize = BaseCameraOrthSize * width / (BaseMapSize) * GameConst.CamMaxSizeScale;
	}

	void RelivePlayer()
    {
		// The player is restarted before being enabled again.
		GetCrtPlayer ().GetComponent<PlayerCube>().Restart ();
		EnableMapPlayer (true);
	}

	void SetPlayerCameraPos()
    {
		Camera.transform.position = this.GetCrtPlayerCameraPos ();
	}

	Vector3 GetCrtPlayerCameraPos()
    {
		Transform player = GetCrtPlayer ();
		return player.GetComponent<PlayerCube>().GetPlayerCameraPos();
	}

	Transform GetCrtPlayer()
    {
		// Each level prefab must have a direct child named "Player" with a PlayerCube component;
		// otherwise callers fail on a null.
		return CrtMap.transform.Find("Player");
	}

	void EnableMapPlayer(bool v)
    {
		Transform player = GetCrtPlayer ();
		player.GetComponent<PlayerCube> ().enabled = v;
	}
}
