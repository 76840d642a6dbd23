/*
 * Component holding a level's Rect for other code to read.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour
{
    public Rect Rect;
}
