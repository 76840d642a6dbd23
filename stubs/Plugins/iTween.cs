// Stand-in for the iTween plugin: value and move tweens, one iTween component each, run by the frame driver.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Hashtable args;
    private bool move;
    private float time;
    private float elapsed;
    private Vector3 start;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    private static void Launch(GameObject target, Hashtable args, bool move)
    {
        if (move)
        {
            foreach (iTween running in target.GetComponents<iTween>())
            {
                if (running.move)
                {
                    Destroy(running);
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.move = move;
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    private void Start()
    {
        start = transform.position;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed >= time;
        // Every tween uses this exponential ease-out, which is iTween's default curve. Arguments
        // iTween honours, such as easetype, delay and onupdatetarget, are ignored.
        float eased = done ? 1f : 1f - (float)Math.Pow(2, -10 * elapsed / time);
        if (move)
        {
            Vector3 end = (Vector3)args["position"];
            transform.position = done ? end : start + (end - start) * eased;
        }
        else if (args.Contains("onupdate"))
        {
            float from = Convert.ToSingle(args["from"]);
            float to = Convert.ToSingle(args["to"]);
            gameObject.SendMessage((string)args["onupdate"], done ? to : from + (to - from) * eased);
        }
        if (done)
        {
            Destroy(this);
            if (args.Contains("oncomplete"))
            {
                GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }
}
