/*
 * Holds the settings of a keyword search as named entries in the keyed store it inherits, read and
 * written through GetItem and SetItem, and wraps itself as the primary query element.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    public class KeywordQueryState : QueryState
    {
        public KeywordType KeywordType
        {
            get { return GetItem<KeywordType>("keywordType"); }
            set { SetItem("keywordType", value); }
        }

        public string Value
        {
            // The stored key differs from the property name, and the getter and setter must keep
            // using the same key.
            get { return GetItem<string>("searchValue"); }
            set { SetItem("searchValue", value); }
        }

        public bool StrictSearch
        {
            get { return GetItem<bool>("StrictSearch"); }
            set { SetItem("StrictSearch", value); }
        }

        public bool UseDataSet
        {
            get { return GetItem<bool>("UseDataSet"); }
            set { SetItem("UseDataSet", value); }
        }

        /// <summary>
        /// The description argument is not used; the element gets this state itself.
        /// </summary>
        public override IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd)
        {
            return new PrimaryKeywordQueryElement(session, this);
        }
    }
}
