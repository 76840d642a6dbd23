/*
 * Moves the object toward Target with a speed that grows by Acceleration every frame, and calls
 * CompleteCallback once on arrival.
 */
using UnityEngine;
using System;

public class AccMovement : MonoBehaviour
{
    public System.Action CompleteCallback;
    public float Speed;
    public float Acceleration;
    public Vector3 Target;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!transform.position.Equals(Target))
        {
            Speed += Acceleration;
            // Steps are per frame and not scaled by frame time; MoveTowards lands exactly on
            // Target when within one step, so the exact Equals checks succeed.
            transform.position = Vector3.MoveTowards(transform.position, Target, Speed);
            if (transform.position.Equals(Target))
            {
                if (CompleteCallback != null)
                {
                    CompleteCallback();
                }
            }
        }
    }
}
