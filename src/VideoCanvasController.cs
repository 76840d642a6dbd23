/// <summary>
/// Plain data holders for a video canvas: a Config with a page number, a width and height Size, and
/// an x/y Position.
/// </summary>
public static class VideoCanvasController
{
    public class Config
    {
        public int page;
        public Size size;
        public Position position;
    }

    public class Size
    {
        public float width;
        public float height;
    }

    public class Position
    {
        public float x;
        public float y;
    }
}
