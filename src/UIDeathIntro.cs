/*
 * Death popup: SetPlayer stores the player and spawns an arrow three units above the cylinder;
 * tapping the background closes the popup, removes that arrow and restarts the player after two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Xml.Schema;


public class UIDeathIntro : UI_DeathIntroBase {
	public PlayerCube Player;
	GameObject Arrow;

	// Use this for initialization
	void Start () {
		AddButtonOnClick(Btn_Bg,OnContinue);
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	
	void OnContinue()
	{
		CloseSelf();
		Destroy(Arrow);
		// Invoke's delay counts in scaled time, so the scale is restored first.
		Time.timeScale = 1;
		Player.Invoke("Restart", 2);
	}
	
	public void SetPlayer(PlayerCube player,Transform cylinder)
	{
		this.Player = player;
		GameObject res = renrivel.NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("level", "Arrow");
		Arrow = Instantiate<GameObject>(res);
		Arrow.transform.position = cylinder.position + Vector3.up * 3;
	}
}
