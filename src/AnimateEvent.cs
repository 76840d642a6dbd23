/*
 * Relays four animation moments to one-shot delegates: each handler is cleared after it runs, so
 * callers must assign it again for the next occurrence.
 */
using UnityEngine;

public class AnimateEvent : MonoBehaviour
{
    public delegate void VoidDelegate();
    [HideInInspector]
    public bool Attacked = false;
    public VoidDelegate onAttack;
    public VoidDelegate onDead;
    public VoidDelegate onAnimateFinish;
    public VoidDelegate onAnimateSpecial;
    public void Attack()
    {
        // Set even when no handler is assigned, so the attack moment is recorded either way.
        Attacked = true;
        if (onAttack != null)
        {
            onAttack();
            onAttack = null;
        }
    }

    public void Dead()
    {
        if (onDead != null)
        {
            onDead();
            onDead = null;
        }
        // Dead also completes any pending onAnimateFinish, after onDead has run.
        if (onAnimateFinish != null)
        {
            onAnimateFinish();
            onAnimateFinish = null;
        }
    }

    public void AnimateFinish()
    {
        if (onAnimateFinish != null)
        {
            onAnimateFinish();
            onAnimateFinish = null;
        }
    }

    public void AnimateSpecial()
    {
        if (onAnimateSpecial != null)
        {
            onAnimateSpecial();
            onAnimateSpecial = null;
        }
    }
}
