namespace Meldanix.Core
{
    /// <summary>
    /// One text search hit in a dynamic document: its page and the hit's rectangle, with the top
    /// at ypos and the bottom at ypos - height.
    /// </summary>
    public class DynamicDocSearchHit
    {
        public int page;
        public int xpos;
        public int ypos;
        public int width;
        public int height;
    }
}
