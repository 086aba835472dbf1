/*
 * Pairs an Open XML ImagePart with the relationship ID string it is referenced by.
 */
using DocumentFormat.OpenXml.Packaging;

namespace Meldanix.DocumentComposition.Shared.Composer
{
    internal class ImagePartContainer
    {
        /// <summary>
        /// Leaves both properties null, so callers set them afterwards through the public setters.
        /// </summary>
        public ImagePartContainer()
        {
        }

        public ImagePartContainer(ImagePart imagePart, string imagePartID)
        {
            ImagePart = imagePart;
            ImagePartID = imagePartID;
        }

        public ImagePart ImagePart { get; set; }

        public string ImagePartID { get; set; }
    }
}
