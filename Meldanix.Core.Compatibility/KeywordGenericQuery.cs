/*
 * Adapts a KeywordQuery to the GenericQuery contract. A keyword type chosen by category item and
 * named constraints set properties on the wrapped query. Execute wraps the keyword results so that
 * each Keyword becomes a Telement as it is enumerated. Nothing is buffered; each call is applied
 * to the wrapped query at once.
 */
#region Namespaces

using Meldanix;
using System;
using System.Xml;
using System.Globalization;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
#endregion // Namespaces

namespace Meldanix.Core.Compatibility
{
    class KeywordGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>
                                                        where Telement : class, ICompatibleElement, new()
                                                        where TelementList : class, ICompatibleElementList, new()
    {
        private KeywordQuery _query;

        internal KeywordGenericQuery(Session session)
            : base(session)
        {
            _query = new KeywordQuery(session);
        }

        #region GenericQuery<Telement, TelementList> Members

        public override void AddCategoryItem(string category, long? id, string name)
        {
            // Matches KeywordType case-insensitively; other categories are ignored. Without an id,
            // the type is looked up by name among the keyword types of the session's data source.
            if (String.Compare(category, "KeywordType", true, CultureInfo.InvariantCulture) == 0)
            {
                KeywordType kwType = null;
                if (!id.HasValue)
                {
                    kwType = KeywordType.GetKeywordTypes(this.Session.DataSourceName).Find(name);
                }
                else
                {
                    kwType = KeywordType.GetKeywordTypes(this.Session.DataSourceName).Find(id.Value);
                }
                // If the lookup finds nothing, the keyword type of the query is left unchanged.
                if (kwType != null)
                {
                    _query.SetKeywordType(kwType);
                }
            }
        }

        public override void LoadConstraint(string name, string value)
        {
            string nameLower = name.ToLowerInvariant();

            switch (nameLower)
            {
                case "usedataset":
                    // Convert.ToBoolean accepts only true or false, in any letter case, and throws
                    // FormatException for anything else. Unknown constraint names fall through and
                    // are ignored.
                    _query.UseDataSet = Convert.ToBoolean(value);
                    break;
                case "usestrictsearch":
                    _query.StrictSearch = Convert.ToBoolean(value);
                    break;
                case "keyvalue":
                    _query.Value = value;
                    break;
            }
        }

        public override void AddKeyword(QueryKeyword keyword)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void AddKeywordRecord(QueryRecord record)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void LoadSortItemFromXML(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override IGenericResults<Telement, TelementList> Execute()
        {
            GenericResults<KeywordResults, Keyword, Telement, TelementList> genericResults =
                new GenericResults<KeywordResults, Keyword, Telement, TelementList>(this.Session,
                _query.Execute(), null);

            // The handler is attached before the results are returned, because every MoveNext
            // raises this event.
            genericResults.CreateElement += results_CreateElement;

            return genericResults;
        }

        public override long ExecuteCount()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private Telement results_CreateElement(Session session, Keyword obj)
        {
            // Unlike the folder adapter, no element kind string is passed.
            return ElementProviderUtility<Telement, TelementList>.CreateElement(session, obj);
        }

        #endregion

    }
}
