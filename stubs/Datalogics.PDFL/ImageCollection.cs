// Stand-in for Datalogics.PDFL.ImageCollection: the images of an image file, one for each of its
// pages (a multi-page TIFF has several), read with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Datalogics.PDFL
{
    public class ImageCollection : IDisposable
    {
        private readonly List<Image> _images = new List<Image>();

        public ImageCollection(string fileName, Document document)
        {
            using (System.Drawing.Image file = Image.load(() => System.Drawing.Image.FromFile(fileName)))
            {
                int count = Array.IndexOf(file.FrameDimensionsList, FrameDimension.Page.Guid) < 0 ? 1 : file.GetFrameCount(FrameDimension.Page);
                for (int index = 0; index < count; index++)
                {
                    if (count > 1)
                    {
                        file.SelectActiveFrame(FrameDimension.Page, index);
                    }
                    _images.Add(new Image(new System.Drawing.Bitmap(file), file));
                }
            }
        }

        public int Count { get { return _images.Count; } }
        public Image GetImage(int index) { return _images[index]; }
        public virtual void Dispose() { }
    }
}
