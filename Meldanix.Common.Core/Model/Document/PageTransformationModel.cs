/*
 * Holds one page's transform as stored values: the page id, a rotation and two independent flip
 * flags. Each value is read and written by string key.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A rotation (in degrees) and flips of one page.
    /// </summary>
    public class PageTransformationModel : ModelBase
    {
        public PageTransformationModel()
        {
        }
        public PageTransformationModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long PageID
        {
            get { return GetValue<long>("PageID"); }
            set { SetValue("PageID", value); }
        }
        /// <summary>
        /// Read and written as int, unlike the long ids. Any number, such as 450 or -90, is stored
        /// as given, with no normalising.
        /// </summary>
        public int Rotation
        {
            get { return GetValue<int>("Rotation"); }
            set { SetValue("Rotation", value); }
        }
        public bool FlipVertical
        {
            get { return GetValue<bool>("FlipVertical"); }
            set { SetValue("FlipVertical", value); }
        }
        public bool FlipHorizontal
        {
            get { return GetValue<bool>("FlipHorizontal"); }
            set { SetValue("FlipHorizontal", value); }
        }
    }
}
