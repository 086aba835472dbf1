/*
 * Immutable value pairing an institution's numeric ID with its name; a default instance has ID 0
 * and a null name.
 */
namespace Meldanix.Applications.Web.Entity
{
    public struct Institution
    {
        #region Member variables

        private long _id;
        private string _name;

        #endregion

        #region Properties

        public long ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        #endregion

        public Institution(long id, string name)
        {
            _id = id;
            _name = name;
        }
    }
}
