/*
 * When AnimateFinish is received, it can hide the Image, waits DelayTime seconds, then rebinds the
 * Animator so it restarts from its default state, and shows the Image again.
 */
using UnityEngine;
using System.Collections;

public class AnimatorDelay : MonoBehaviour
{
	public float DelayTime = 2f;
    public bool AutoHide = false;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    void AnimateFinish()
    {
        StartCoroutine(ShowShopAnim());
    }

    IEnumerator ShowShopAnim()
    {
        // An Animator on the same object is required; the Image is optional.
        Animator animator = GetComponent<Animator>();
        UnityEngine.UI.Image renderer = GetComponent<UnityEngine.UI.Image>();
        if (AutoHide && renderer)
        {
            renderer.enabled = false;
        }
        yield return new WaitForSeconds(DelayTime);
        animator.Rebind();
        if (AutoHide && renderer)
        {
            renderer.enabled = true;
        }
    }
}
