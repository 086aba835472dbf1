/*
 * Pairs a file type's numeric Id with its Name, each stored under a key equal to its property
 * name.
 */
namespace Meldanix.Common.Core.Model.Canvas
{
    public class FileTypeModel : ModelBase
    {
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
