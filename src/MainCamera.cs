/*
 * Post-processes every camera frame through material m, after pushing newColor and distance into
 * its _Color and _ChangeDis properties once at Start and turning on the depth texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainCamera : MonoBehaviour
{

    public Color newColor;
    public float distance;
    private Camera mainCamera;
    public Material m;
    // Use this for initialization
    void Start ()
    {
        m.SetColor("_Color", newColor);
        m.SetFloat("_ChangeDis", distance);
        GetComponent<Camera>().depthTextureMode = UnityEngine.DepthTextureMode.Depth;
    }
	
    // Update is called once per frame
    void Update ()
    {
	}
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, m);
    }
}
