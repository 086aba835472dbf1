/*
 * Adapts a FolderQuery to the GenericQuery contract. Category items and named constraints from the
 * caller become folder type, parent, name, date and id filters on the wrapped query. Execute wraps
 * the folder results so that each Folder is turned into a Telement as it is enumerated. Date and
 * id bounds arrive one at a time, so they are held in fields until both ends of a pair are known.
 */
#region Namespaces

using Meldanix;
using System;
using System.Xml;
using Meldanix.Types;
using Meldanix.Workflow;
#endregion // Namespaces

namespace Meldanix.Core.Compatibility
{
    class FolderGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>
                                                       where Telement : class, ICompatibleElement, new()
                                                       where TelementList : class, ICompatibleElementList, new()
    {
        /// <summary>
        /// Collects every filter; it is created with the session in the constructor and run by
        /// Execute.
        /// </summary>
        private FolderQuery _query;
        /// <summary>
        /// Date and id bounds are held here because each constraint call delivers only one end of a
        /// range.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private long? _idFrom;
        private long? _idTo;


        internal FolderGenericQuery(Session session)
            : base(session)
        {
            _query = new FolderQuery(session);
        }

        #region GenericQuery<Telement, TelementList> Members

        /// <summary>
        /// Only the category foldertype, compared case-insensitively, has any effect; any other
        /// category is ignored. A null id means the folder type is given by name.
        /// </summary>
        public override void AddCategoryItem(string category, long? id, string name)
        {
            if (category.ToLowerInvariant() == "foldertype")
            {
                if (!id.HasValue)
                {
                    _query.AddFolderType(name);
                }
                else
                {
                    _query.AddFolderType(id.Value);
                }
            }
        }

        public override void LoadConstraint(string name, string nodeValue)
        {
            string nameLower = name.ToLowerInvariant();

            switch (nameLower)
            {
                // An unparsable date leaves the bound as it was, so the date range is not applied.
                case "fromdate":
                    DateTime startTime;
                    if (DateTime.TryParse(nodeValue, out startTime))
                    {
                        _startDate = startTime;
                    }
                    break;
                case "todate":
                    DateTime endTime;
                    if (DateTime.TryParse(nodeValue, out endTime))
                    {
                        _endDate = endTime;
                    }
                    break;
                case "folderparentid":
                    // Unlike the bounds, this uses Convert, so a non-numeric value throws
                    // FormatException instead of being skipped.
                    _query.AddParentFolderID(Convert.ToInt64(nodeValue));
                    break;
                case "idfrom":
                    long fromId;
                    if (long.TryParse(nodeValue, out fromId))
                    {
                        _idFrom = fromId;
                    }
                    break;
                case "idto":
                    long toId;
                    if (long.TryParse(nodeValue, out toId))
                    {
                        _idTo = toId;
                    }
                    break;
                case "foldername":
                    _query.AddFolderName(nodeValue);
                    break;
            }

            // This check runs after every constraint, so the bounds may arrive in any order. For
            // example, fromdate followed by todate adds the range on the second call, when both
            // fields are set.
            if (_startDate != null && _endDate != null)
            {
                _query.AddStartAndEndDate((DateTime)_startDate, (DateTime)_endDate);
            }
            if (_idFrom != null && _idTo != null)
            {
                _query.AddIDRange((long)_idFrom, (long)_idTo);
            }
        }

        public override void AddKeyword(QueryKeyword keyword)
        {
            _query.AddKeyword(keyword);
        }

        public override void AddKeywordRecord(QueryRecord record)
        {
            _query.AddKeywordRecord(record);
        }

        public override void LoadSortItemFromXML(XmlReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override IGenericResults<Telement, TelementList> Execute()
        {

            GenericResults<FolderResults, Folder, Telement, TelementList> genericResults =
                new GenericResults<FolderResults, Folder, Telement, TelementList>(this.Session,
                _query.Execute(), null);

            // The handler must be attached before enumeration, because GenericResults.MoveNext
            // raises CreateElement for each item it yields.
            genericResults.CreateElement += new CreateElementEvent<Folder, Telement>(results_CreateElement);

            return genericResults;
        }

        public override long ExecuteCount()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private Telement results_CreateElement(Session session, Folder obj)
        {
            // The string "Folder" is passed as the element kind alongside the folder object.
            return ElementProviderUtility<Telement, TelementList>.CreateElement(session, obj, "Folder");
        }

        #endregion
    }
}
