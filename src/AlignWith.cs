/*
 * Keeps this object at Target's local position, in edit mode too, shifted left by half the layout
 * element's preferred width, plus Offset.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AlignWith : MonoBehaviour
{
    public Transform Target;
    public Vector3 Offset;
    private ILayoutElement LayoutElement;
    // Use this for initialization
    void Start()
    {
        // The layout element is looked up only once, so a Target set or changed later is ignored.
        LayoutElement = Target != null ? Target.GetComponent<ILayoutElement>() : null;
    }

    // Update is called once per frame
    void Update()
    {
        if (LayoutElement != null)
        {
            transform.localPosition = Target.transform.localPosition + new Vector3(-LayoutElement.preferredWidth / 2, 0, 0) + Offset;
        }
    }
}
