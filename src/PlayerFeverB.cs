/*
 * Spawns single flowers on chosen hits: at Start three collision counts are drawn from configured
 * ranges and tied to flower types, and when the obstacle hit count reaches one of them a flower of
 * that type appears at the obstacle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFeverB : MonoBehaviour
{

    private int CollideCount;
    private int FlowerCount;
    private PlayerCube Player;

    private Dictionary<int, Flower.TYPE> fevers = new Dictionary<int, Flower.TYPE>();

    // Use this for initialization
    void Start()
    {
        Player = GetComponent<PlayerCube>();

        // The drawn counts must differ, since Dictionary.Add throws on a repeated key.
        fevers.Add(GameUtil.RandomInRange(MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.FEVER_TRIGGER_1), Flower.TYPE.LENGTHEN);
        fevers.Add(GameUtil.RandomInRange(MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.FEVER_TRIGGER_2), Flower.TYPE.QUICK);
        fevers.Add(GameUtil.RandomInRange(MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.constants.FEVER_TRIGGER_3), 
            GameUtil.Random.Next(2) == 0 ? Flower.TYPE.LENGTHEN : Flower.TYPE.QUICK);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.StartsWith("Ob_"))
        {
            CollideCount++;
            if ((fevers.ContainsKey(CollideCount)))
            {
                Player.GenerateFlower(1, collision.transform.position, 12f, null, 
                    fevers[CollideCount], FlowerCount);
                // Removing the entry makes each trigger fire once; FlowerCount becomes the next
                // flower's index.
                fevers.Remove(CollideCount);
                FlowerCount++;
            }
        }
    }
}
