/*
 * Carries the inputs for a filter query over a data set: the data set, a saved filter and a search
 * term, plus the session and pseudo object handed to the base class.
 */
using Meldanix.Unity;
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class CreateFilterDataSetFilterQueryProps : CreateFilterQueryPropsBase, ICreateFilterDataSetFilterQueryProps, ICreateSimpleFilterQueryProps
    {
        public IDataSet DataSet { get; private set; }
        public string SearchTerm { get; private set; }
        public IFilter SavedFilter { get; private set; }

        /// <summary>
        /// The dataSetFilter argument is exposed as SavedFilter; all three properties have private
        /// setters, so they cannot change after construction.
        /// </summary>
        public CreateFilterDataSetFilterQueryProps(Meldanix.ISession session, IDataSet dataSet, IFilter dataSetFilter, string searchTerm, PseudoObjectModel pseudoObject)
            : base(session, pseudoObject, false)
        {
            SearchTerm = searchTerm;
            this.DataSet = dataSet;
            SavedFilter = dataSetFilter;
        }
    }
}
