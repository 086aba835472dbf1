/*
 * Represents one medical chart as a workflow case item, known only by its chart number;
 * ChartWorkItemMeta.FindWorkItem and WrappedChartResultsBase.MoveNext create it. The item is also
 * a property bag whose indexers upper-case string keys before they reach the underlying hashtable,
 * so keys ignore case. Most workflow members return fixed values, such as type Case, class 0 and
 * item type 0. The chart itself is read from the database only when LoadBackingChart is called
 * with a session.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class ChartWorkItem : System.Data.PropertyCollection, IChartWorkItem
    {
        /// <summary>
        /// Chart number fixed at construction; the names, the identification strings and equality
        /// are all built from it.
        /// </summary>
        private readonly long _id;

        public ChartWorkItem(long chartid)
        {
            _id = chartid;
        }

        #region IWorkItem
        #region Meldanix.IPropertyContainer Members

        /// <summary>
        /// The interface indexer upper-cases the key invariantly and then goes through the public
        /// indexer below, which upper-cases it again before the hashtable access, so "chartId" and
        /// "CHARTID" name one entry. A null key throws NullReferenceException from ToString.
        /// </summary>
        object Meldanix.IPropertyContainer.this[object key]
        {
            get
            {
                return this[key.ToString().ToUpperInvariant()];
            }
            set
            {
                this[key.ToString().ToUpperInvariant()] = value;
            }
        }

        /// <summary>
        /// Hides the Hashtable indexer so direct callers also get upper-cased keys; reading a key
        /// that was never set returns null, as Hashtable does.
        /// </summary>
        public new object this[object key]
        {
            get
            {
                return base[key.ToString().ToUpper()];
            }
            set
            {
                base[key.ToString().ToUpper()] = value;
            }
        }
        #endregion

        public long ID
        {
            get { return _id; }
        }

        public long ItemTypeID
        {
            get { return 0; }
        }

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Case; }
        }

        public long ClassID
        {
            get { return 0; }
        }

        public bool UniqueWorkItemIDRequiresClassID
        {
            get { return false; }
        }

        /// <summary>
        /// For ID 42 this is "Medical Chart [42]", which IdentificationStringLong turns into "42
        /// 'Medical Chart [42]' (Type Case)" and IdentificationStringShort shortens to "42 (Type
        /// Case)".
        /// </summary>
        public string Name
        {
            get { return "Medical Chart [" + ID.ToString() + "]"; }
        }

        public string DecoratedNameLocalized
        {
            get { return Name; }
        }

        public long UserID
        {
            get { return -1; }
        }

        public string IdentificationStringLong
        {
            get { return string.Format("{0} '{1}' (Type {2})", ID, Name, WorkItemType); }
        }

        public string IdentificationStringShort
        {
            get { return string.Format("{0} (Type {1})", ID, WorkItemType); }
        }

        public DateTime Date { get; set; }

        public bool IsActive
        {
            get { return true; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public DateTime InitialDate
        {
            get { return DateTime.MinValue; }
        }

        public long Institution
        {
            get { return 0; }
        }

        public IEnumerable<IWorkItemDisplayItem> DisplayItems
        {
            get { return new List<IWorkItemDisplayItem>(); }
        }

        public string NameLocalized
        {
            get
            {
                return Name;
            }
        }

        public bool AccessPermitted(Meldanix.ISession session)
        {
            return true;
        }

        /// <summary>
        /// Resolves to the typed overload below, so any work item that is not a ChartWorkItem, null
        /// included, compares unequal.
        /// </summary>
        public bool Equals(IWorkItem other)
        {
            return Equals(other as ChartWorkItem);
        }

        public object GetMetadataValue(string valueName)
        {
            return String.Empty;
        }

        /// <summary>
        /// Mirrors ItemTypeID, which is the constant 0, so only item type 0 counts as equivalent.
        /// </summary>
        public bool IsEquivalentItemTypeID(long itemTypeID)
        {
            if (itemTypeID == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Refresh()
        {
        }

        public void RefreshMetadata()
        {
        }

        public bool RefreshName()
        {
            return false;
        }

        public bool RuntimeSecurityCheck(Meldanix.ISession session, bool forcecheck)
        {
            throw new NotImplementedException();
        }

        public void Store(Meldanix.ISession session, long flags, long options, bool storeMetadata, bool newItem)
        {
            throw new NotImplementedException();
        }

        public bool StoreMetadata(StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.None)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Chart items are equal exactly when their chart numbers match; no other value is
        /// compared.
        /// </summary>
        public bool Equals(ChartWorkItem other)
        {
            if (other == null)
            {
                return false;
            }

            return ID == other.ID;
        }

       

        #endregion

        /// <summary>
        /// Builds the item from the chart number alone without reading the database, so an id with
        /// no chart still yields an item.
        /// </summary>
        internal static IWorkItem FromChartId(Meldanix.Core.Session session, long chartId)
        {
            return new ChartWorkItem(chartId);
        }

        /// <summary>
        /// Reads the chart through ChartDataAccess on the caller's session. Any exception is
        /// caught, logged through ErrorViewerWriter with the chart ID, and null is returned, so
        /// callers have to check the result.
        /// </summary>
        public Chart LoadBackingChart(Meldanix.Core.Session session)
        {
            Chart chart = null;

            try
            {
                ChartDataAccess cda = new ChartDataAccess(session);

                chart = cda.GetChart(ID, true);
            }
            catch
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1, string.Format("Failed to load Medical Chart with ID: {0}", ID), Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return chart;
        }
    }
}
