/*
 * Pairs a disk group's name and number with a document count, all kept as properties of the
 * backing element that the model wraps or creates.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement
{
    /// <summary>
    /// A conversion disk group and how many of its documents wait in the conversion queue.
    /// </summary>
    public class UnconvertedDocsByDiskGroupModel : ModelBase
    {
        /// <summary>
        /// Writes the three values into a fresh element through the setters, so later reads return
        /// them unchanged.
        /// </summary>
        public UnconvertedDocsByDiskGroupModel(string diskGroupName, long diskGroupNum, long count)
        {
            DiskGroupName = diskGroupName;
            DiskGroupNum = diskGroupNum;
            Count = count;
        }
        /// <summary>
        /// Reads its values from e; a null e gives an empty element, where the count reads 0 and
        /// the name reads null.
        /// </summary>
        public UnconvertedDocsByDiskGroupModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public string DiskGroupName
        {
            get { return GetValue<string>("DiskGroupName"); }
            set { SetValue("DiskGroupName", value); }
        }
        public long DiskGroupNum
        {
            get { return GetValue<long>("DiskGroupNum"); }
            set { SetValue("DiskGroupNum", value); }
        }
        public long Count
        {
            get { return GetValue<long>("Count"); }
            set { SetValue("Count", value); }
        }
    }
}
