/*
 * Component carrying a FeverTime value for other code to read.
 */
using UnityEngine;

public class FeverMode : MonoBehaviour
{
    public float FeverTime;
}
