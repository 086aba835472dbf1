// Stand-in for Aspose.Words' drawing nodes: shapes and shape groups placed in a paragraph, with the
// size and position settings part 139 reads and writes. Plain values: nothing is drawn.
using System.Drawing;

namespace Aspose.Words.Drawing
{
    public enum RelativeHorizontalPosition
    {
        Page
    }

    public enum RelativeVerticalPosition
    {
        Page
    }

    /// <summary>
    /// An image's own size, in points and in pixels.
    /// </summary>
    public class ImageSize
    {
        public double WidthPoints { get; set; }
        public double HeightPoints { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public class ImageData
    {
        public ImageSize ImageSize { get; set; } = new ImageSize();
    }

    public class GroupShape : CompositeNode
    {
        public override NodeType NodeType => NodeType.GroupShape;

        public Paragraph ParentParagraph => ParentNode as Paragraph;
    }

    public class Shape : Node
    {
        public override NodeType NodeType => NodeType.Shape;

        public Paragraph ParentParagraph => ParentNode as Paragraph;

        public bool HasImage { get; set; }
        public ImageData ImageData { get; } = new ImageData();
        public bool IsInline { get; set; }
        public bool AspectRatioLocked { get; set; }
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }

        /// <summary>
        /// Width and height in points.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }

        public SizeF SizeInPoints => new SizeF((float)Width, (float)Height);
    }
}
