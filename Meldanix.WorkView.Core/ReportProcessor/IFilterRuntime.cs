using Meldanix.Unity;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    public interface IFilterRuntime
    {
        /// <summary>
        /// Nullable, so null can mean the setting was never given, as distinct from false.
        /// </summary>
        bool? ConstrainToParent { get; set; }

        /// <summary>
        /// add a constraint given a data address, a target value and the operator to apply
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <param name="op"></param>
        /// <param name="value"></param>
        void AddConstraint(string dataAddress, string value, string op = "=", wvConnector connector = wvConnector.AndConnector);

        /// <summary>
        /// add a sort on the data at the given address
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <param name="sortType"></param>
        void AddSort(string dataAddress, SortType sortType);

        /// <summary>
        /// set the connector between this constraint and the next one
        /// </summary>
        void SetConnector(wvConnector connector);

        /// <summary>
        /// add an open paranthesis to the constraint chain and get its ID
        /// </summary>
        /// <returns></returns>
        long AddOpenParenthesis();

        /// <summary>
        /// add a closed paranthesis to the constraint chain and get its ID
        /// </summary>
        /// <returns></returns>
        long AddClosedParenthesis();

        /// <summary>
        /// SuppressCaching, ForCountOnly and MaxResults are settings that shape how the filter
        /// runs, not constraints.
        /// </summary>
        bool SuppressCaching { get; set; }
        bool ForCountOnly { get; set; }
        long MaxResults { get; set; }
    }
}
