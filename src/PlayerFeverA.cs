/*
 * Gives the player a chance to trigger fever: each obstacle hit draws against a weight from
 * GameConfig, and on success three flowers are spawned around the player. Catching all three calls
 * PlayerCube.Enforce; WaitFlowerBlink raises an alert five seconds before they expire if any
 * remain.
 */
using System.Collections;
using System.Collections.Generic;
using Caldetro.Proto.Yami;
using UnityEngine;

public class PlayerFeverA : MonoBehaviour
{
    private int TOTAL_FLOWER_COUNT = 3;
    private int FlowerCount;
    private bool HasGenerateFlower;

    public float FlowerLifeTime = 20;
    private int CollideCount;

    private PlayerCube Player;

    // Use this for initialization
    void Start () {
	    Player = GetComponent<PlayerCube>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        // Neither HasGenerateFlower nor FlowerCount is reset, so one component spawns flowers at
        // most once.
        if (!HasGenerateFlower)
        {
            //碰撞到障碍物，抽取触发条件
            if (collision.gameObject.name.StartsWith("Ob_"))
            {
                CollideCount++;
                // Next(10000) yields 0 to 9999, so the weight is parts per 10000: a weight of 2500
                // for this hit count gives a 25% chance.
                var randomValue = GameUtil.Random.Next(10000);
                var weight = MonoBehaviourSingleton<GameConfig>.GetSingleton().GetFlowerWeight(CollideCount);
                if (randomValue < weight)
                {                    
                    HasGenerateFlower = true;
                    Player.GenerateFlower(TOTAL_FLOWER_COUNT, Player.transform.position, FlowerLifeTime, CatchFlower);
                    StartCoroutine(WaitFlowerBlink());
                }
            }
        }
    }


    IEnumerator WaitFlowerBlink()
    {
        // With the default 20 s lifetime the alert goes out after 15 s.
        yield return new WaitForSeconds(FlowerLifeTime - 5f);
        if (FlowerCount < TOTAL_FLOWER_COUNT)
        {
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_FinFlowerAlert, 
                new CmdEvent.FlowerEventArgs() { Type = Flower.TYPE.DEFAULT }));
        }
    }

    void CatchFlower(GameObject flower, Collider collider)
    {
        // Only colliders belonging to a living PlayerCube collect a flower.
        if (!Player.IsDead && collider.GetComponentInParent<PlayerCube>() != null)
        {
            flower.GetComponent<Flower>().DestroyMe();
            ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent((int)GameDefine.GameEvent.Level_EatingFlower, 
                new CmdEvent.FlowerEventArgs() { Type = Flower.TYPE.DEFAULT }));
            FlowerCount++;
            if (FlowerCount == TOTAL_FLOWER_COUNT)
            {
                Player.Enforce();
            }
            else
            {
                MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("uiaudios/Collider");
            }
        }
    }
}
