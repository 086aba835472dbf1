/*
 * Adds a filter on the folder table's managedstatus column, with no from clause and no ordering. A
 * stored status is written as a literal comparison. When that status can carry holds, the filter
 * also matches the same status combined with HoldOptInSupported. Asking for HoldOptInSupported
 * alone instead matches every enum value that can carry holds, each combined with that flag. With
 * no status set, the element adds nothing.
 */
using System;
using System.Text;
using Meldanix;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Foldering;
using System.ComponentModel;

namespace Meldanix.Core
{
	[Browsable(false)] // so user cannot choose to add this element to a query
    [Serializable]
    internal class FolderManagedStatusElement : CustomQueryElementBase, IEquatable<FolderManagedStatusElement>
    {
        #region private

        private FolderManagedStatus? _managedStatus;
        private Session _session;

        #endregion

        public FolderManagedStatusElement()
        {
        }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Reading this before a value is set throws InvalidOperationException from Nullable.Value.
        /// </summary>
        internal FolderManagedStatus ManagedStatus
        {
            get
            {
                return _managedStatus.Value;
            }
            set
            {
                _managedStatus = value;
            }
        }

		public override string TableName
		{
			get
			{
				return PrimaryElement.TableName;
			}
		}

        internal Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when a status is set and text was appended. Values are written inline
        /// as numbers rather than as bound parameters.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {

            StringBuilder sb = queryState.Builder;
            bool needAnd = false;

            if (_managedStatus.HasValue)
            {
                if (_managedStatus.Value != FolderManagedStatus.HoldOptInSupported)
                {
                    sb.AppendFormat("(ft.managedstatus = {0}", Convert.ToInt64(_managedStatus));

                    // Example: a status S that allows holds yields (ft.managedstatus = S or
                    // ft.managedstatus = S2), where S2 is S after FlagUtility.SetFlag with
                    // HoldOptInSupported. A status that does not allow holds closes the
                    // parenthesis after the single test.
                    if (doesManagedStatusAllowHolds(_managedStatus.Value))
                    {
                        sb.AppendFormat(
                            " or ft.managedstatus = {0})",
                            Meldanix.Common.FlagUtility.SetFlag(
                                _managedStatus.Value,
                                FolderManagedStatus.HoldOptInSupported,
                                true));  // Also include flagged that support holds
                    }
                    else
                    {
                        // close off parenthesis
                        sb.Append(")");
                    }
                }
                else
                {
                    sb.Append("(");

                    bool isFirstManagedStatus = true;

                    // Walks every declared enum value and skips those doesManagedStatusAllowHolds
                    // rejects; isFirstManagedStatus places or only between terms.
                    foreach (FolderManagedStatus singleStatus in Enum.GetValues(typeof(FolderManagedStatus)))
                    {
                        if (doesManagedStatusAllowHolds(singleStatus))
                        {
                            if (!isFirstManagedStatus)
                            {
                                sb.Append(" or ");
                            }

                            long managedStatusWithHold = (long)Meldanix.Common.FlagUtility.SetFlag(singleStatus,
                                FolderManagedStatus.HoldOptInSupported,
                                true);  // Also include flagged that support holds

                            sb.AppendFormat("ft.managedstatus = {0}", managedStatusWithHold);

                            isFirstManagedStatus = false;
                        }
                    }

                    // close off parenthesis
                    sb.Append(")");
                }

                needAnd = true;
            }

            return needAnd;
        }

        public override bool GetOrderByClause(QueryGeneratorState queryState)
        {
            return false;
        }

		/// <summary>
		/// An element with no status hashes to 0. Equality also compares only the status, so two
		/// unset elements are equal.
		/// </summary>
		public override int GetHashCode()
		{
			return _managedStatus.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return CustomQueryElementBase.Equals<FolderManagedStatusElement>(obj, this);
		}

        /// <summary>
        /// Returns false for the six listed values: None, the two partial management values, the
        /// full management value, HoldOptInSupported and AllManagementStatuses. Any other value,
        /// including an undeclared number, returns true.
        /// </summary>
        private bool doesManagedStatusAllowHolds(FolderManagedStatus managedStatus)
        {
            switch (managedStatus)
            {
                case FolderManagedStatus.None:
                case FolderManagedStatus.PartiallyManagedByOnBase:
                case FolderManagedStatus.PartiallyManagedByImagingForWindows:
                case FolderManagedStatus.FullyManagedByOnBase:
                case FolderManagedStatus.HoldOptInSupported:
                case FolderManagedStatus.AllManagementStatuses:
                    return false;

                default:
                    return true;
            }
        }

        public bool Equals(FolderManagedStatusElement other)
        {
            return _managedStatus == other._managedStatus;
        }
    }
}
