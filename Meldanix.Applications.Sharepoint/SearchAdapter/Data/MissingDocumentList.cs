/*
 * Adds a forward-only cursor to a MissingDocument list: MoveNext advances the index that Current
 * reads.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.Sharepoint.SearchAdapter.Data
{
    public class MissingDocumentList : DataObjectList<MissingDocument>
    {
        public bool MoveNext()
        {
            if (_currentIndex < (this.Count - 1))
            {
                _currentIndex++;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Starts at -1, so the first MoveNext selects element 0; on an empty list MoveNext returns
        /// false.
        /// </summary>
        private int _currentIndex = -1;
        public MissingDocument Current { get { return this[_currentIndex]; } }
    }
}
