/*
 * Holds query-building options, here only the formatted-text search mode. The parameterless
 * constructor sets DoNotSearchFormattedText, and CreateFilterQueryPropsBase starts every props
 * object with that constructor.
 */
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class QueryConstructionProps : IQueryConstructionProps
    {
        #region Properties

        public FormattedTextQueryMode FormattedTextStyle { get; set; }

        #endregion

        #region Constructors
        public QueryConstructionProps()
        {
            FormattedTextStyle = FormattedTextQueryMode.DoNotSearchFormattedText;
        }
        public QueryConstructionProps(FormattedTextQueryMode formattedTextStyle)
        {
            FormattedTextStyle = formattedTextStyle;
        }
        #endregion
    }
}
