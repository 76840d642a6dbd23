/*
 * Copies this object's RectTransform rect at Awake into a VideoCanvasController.Config holding the
 * page, size and position, which is exposed read-only.
 */
using UnityEngine;

public class VideoFrameConfig : MonoBehaviour
{
    public int showPage;
    
    public VideoCanvasController.Config Config { get; private set; }


    private void Awake()
    {
        var rect = ((RectTransform)transform).rect;
        Config = new VideoCanvasController.Config
        {
            page = showPage,
            size = new VideoCanvasController.Size{width = rect.width, height = rect.height},
            position = new VideoCanvasController.Position{x = rect.x, y = rect.y}
        };
    }
}
