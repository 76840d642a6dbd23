/*
 * Flies the object to Target over 0.6 seconds on a parabola, then calls CompleteCallback and
 * removes this component.
 */
using System;
using UnityEngine;

public class ParabolaMovement : MonoBehaviour
{
    private const float Duration = 0.6f;
    private const float Height = 4f;

    public Vector3 Target;
    public Action CompleteCallback;

    private Vector3 start;
    private float elapsed;

    void Start()
    {
        start = transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Math.Min(1f, elapsed / Duration);
        Vector3 position = start + (Target - start) * t;
        // 4·H·t·(1−t) is zero at both ends and peaks at H = 4 when t = 0.5.
        position.y += Height * 4f * t * (1f - t);
        transform.position = position;
        if (t >= 1f)
        {
            if (CompleteCallback != null)
            {
                CompleteCallback();
            }
            Destroy(this);
        }
    }
}
