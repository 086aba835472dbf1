/*
 * Groups a page number, the image stream to change and the modifications to draw on it; the
 * renderer reads and disposes StreamToBeModified, then sets it to the saved result's stream, which
 * is why only that property has a public setter.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Drawing
{
    public class ImageModifications : IImageModifications
    {
        public static IImageModifications GetModifications(
            long imagePageNumber, 
            Stream? streamToBeModified,
            List<IImageModification> modifications)
        {
            return new ImageModifications(imagePageNumber, streamToBeModified, modifications);
        }

        private ImageModifications(
            long imagePageNumber, 
            Stream? streamToBeModified,
            List<IImageModification> modifications)
        {
            ImagePageNumber = imagePageNumber;
            StreamToBeModified = streamToBeModified;
            // The list reference is stored as given, so later changes by the caller show up here.
            Modifications = modifications;
        }
        public long ImagePageNumber { get; private set; }
        public Stream? StreamToBeModified { get; set; }
        public List<IImageModification> Modifications { get; private set; }
    }
}
