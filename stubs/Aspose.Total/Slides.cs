// Stand-in for Aspose.Slides: the presentation, its slides and save formats that part 139's PowerPoint
// converter uses. No presentation can be read, saved or drawn here: the stand-in does no conversion,
// and those calls throw.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Aspose.Slides
{
    internal static class StandIn
    {
        internal const string NoConversion = "The Aspose.Slides stand-in does no conversion: it cannot read, save or draw a presentation.";
    }

    public class Slide
    {
        public Bitmap GetThumbnail(float scaleX, float scaleY)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }
    }

    public class Presentation : IDisposable
    {
        public Presentation(Stream stream)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public IList<Slide> Slides { get; } = new List<Slide>();

        public void Save(Stream stream, Export.SaveFormat saveFormat)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        /// <summary>
        /// Saves the given slides only; slide numbers are 1-based.
        /// </summary>
        public void Save(Stream stream, int[] slideNumbers, Export.SaveFormat saveFormat)
        {
            throw new NotSupportedException(StandIn.NoConversion);
        }

        public void Dispose()
        {
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pdf,
        Tiff
    }
}
