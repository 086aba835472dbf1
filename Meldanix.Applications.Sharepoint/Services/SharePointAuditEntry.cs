/*
 * Adapts the audit base class to one SharePoint log row. Each sealed override writes its value
 * straight into a column of DataObject. The public properties read and write the log's message,
 * configuration number, list item id, item revision and item number on that same row.
 */
using System;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Core.Audit;
using FenteLor;

namespace Meldanix.Applications.Sharepoint.Services
{
	internal class SharePointAuditEntry : DBAuditBase<FenteLor.spslog>
	{
		/// <summary>
		/// A fixed 1 January 1900 date that the constructor stores, so the row holds a valid log
		/// date before LogTime is assigned.
		/// </summary>
		static readonly DateTime _min = DateTime.Parse("1/1/1900");

		public SharePointAuditEntry()
		{
			DataObject.logdate = _min;
		} 
				
		/// <summary>
		/// The sealed overrides are write-only and copy each value into its column one-to-one.
		/// </summary>
		protected override sealed long UserId
		{
			set
			{
				DataObject.usernum = value;
			}
		}

		protected override sealed long WorkstationId
		{
			set
			{
				DataObject.registernum = value;
			}
		}

		protected override sealed DateTime LogTime
		{
			set
			{
				DataObject.logdate = value;
			}
		}

		protected override sealed long SeverityFlag
		{
			set
			{
				DataObject.severityflag = value;
			}
		}

		protected override sealed long TraceLvl
		{
			set
			{
				DataObject.tracelvl = value;
			}
		}

		/// <summary>
		/// Setting an event stores 0 as the action and the enum's numeric value as the sub-action.
		/// The getter returns ActionType.Archive whatever was set, so reading Event back does not
		/// show the stored sub-action.
		/// </summary>
		public ActionType Event
		{
			set
			{
				DataObject.actionnum = 0;
				DataObject.subactionnum = (long)value;
			}
			get
			{
				return ActionType.Archive;
			}
		}

        protected override sealed long Action
        {
            get
            {
                return DataObject.actionnum;
            }
            set
            {
                DataObject.actionnum = value;
            }
        }

        protected override sealed long SubAction
        {
            get
            {
                return DataObject.subactionnum;
            }
            set
            {
                DataObject.subactionnum = value;
            }
        }


        public string MessageText
        {
            get
            {
                return DataObject.messagetext;
            }
            set
            {
                DataObject.messagetext = value;
            }
        }

        public long ConfigID
        {
            get
            {
                return DataObject.spsconfignum;
            }
            set
            {
                DataObject.spsconfignum = value;
            }
        }

        public long SpsListItemID
        {
            get
            {
                return DataObject.spslistitemid;
            }
            set
            {
                DataObject.spslistitemid = value;
            }
        }

        public long SpsItemRevision
        {
            get
            {
                return DataObject.spsitemrev;
            }
            set
            {
                DataObject.spsitemrev = value;
            }
        }

        public long ItemID
        {
            get
            {
                return DataObject.itemnum;
            }
            set
            {
                DataObject.itemnum = value;
            }
        }
	}
}
