using System;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Records;
using Meldanix.Data;
using Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Internal holder class for all RIM log items.
    /// </summary>
    public static class LogRimItem
    {
        /// <summary>
        /// Log item used for the a Retention posted on to an open event.
        /// </summary>
        internal class PostOpen : PostRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // Each Post item reports a distinct event value; the message text alone does not
                // tell the three Post kinds apart in the audit entry.
                get{  return RimLogAuditEntry.RimLogEvent.PostOpen;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_OPEN_POSTED= {0} with the ID {1} has been posted on to the folder with the ID {2} and the Name \"{3}\"; the effective date for this event is {4} {5}
                return Strings.GetString( "STR_RC_LOGX_RIM_OPEN_POSTED",
                    ServerLogLocale, 
                    SpecificRimEvent.EventTypeName,
                    SpecificRimEvent.ID,
                    this.Folder.ID, 
                    this.Folder.Name,
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.ShortDatePattern ),
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.LongTimePattern ) );
            }
        }

        /// <summary>
        /// Log item used for the a Retention posted on to an close event.
        /// </summary>
        internal class PostClose : PostRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // Same message layout as PostOpen, differing only in resource key and this event
                // value.
                get{  return RimLogAuditEntry.RimLogEvent.PostClose;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_CLOSE_POSTED= {0} with the ID {1} has been posted on to the folder with the ID {2} and the Name \"{3}\"; the effective date for this event is {4} {5}
                return Strings.GetString( "STR_RC_LOGX_RIM_CLOSE_POSTED",
                    ServerLogLocale, 
                    SpecificRimEvent.EventTypeName,
                    SpecificRimEvent.ID,
                    this.Folder.ID, 
                    this.Folder.Name,
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.ShortDatePattern ),
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.LongTimePattern ) );
            }
        }

        /// <summary>
        /// Log item used for the a Retention posted on to an cutoff event.
        /// </summary>
        internal class PostCutOff : PostRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // EffectiveDate is read with .Value in the formatter, so it must be set before
                // formatting or an InvalidOperationException is thrown.
                get{  return RimLogAuditEntry.RimLogEvent.PostCutOff;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_CUTOFF_POSTED= {0} with the ID {1} has been posted on to the folder with the ID {2} and the Name \"{3}\"; the effective date for this event is {4} {5}
                return Strings.GetString( "STR_RC_LOGX_RIM_CUTOFF_POSTED",
                    ServerLogLocale, 
                    SpecificRimEvent.EventTypeName,
                    SpecificRimEvent.ID,
                    this.Folder.ID, 
                    this.Folder.Name,
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.ShortDatePattern ),
                    EffectiveDate.Value.ToString( ServerLogLocale.DateTimeFormat.LongTimePattern ) );
            }

        }

        /// <summary>
        /// Log item used for the a Retention Folder has been created..
        /// </summary>
        internal class FolderCreated : StandardRimLogItem
        {
            /// <summary>
            /// Stays null until the RetentionPlan setter runs; FormatMessage refuses to format
            /// while it is null.
            /// </summary>
            private RetentionPlan _retentionPlan = null;

            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // FormatMessage checks the backing field rather than the property so a missing
                // plan fails with a clear message instead of a null dereference.
                get{  return RimLogAuditEntry.RimLogEvent.FolderCreated;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // Guard in case we forgot to set the Retention Plan. This will throw an exception.
                Guard.VerifyArgumentNotNull( _retentionPlan, "Retention Plan not set on Logging object." );
            
                // STR_RC_LOGX_RIM_CREATE_FOLDER = Folder with ID {0} and Name \"{1}\" was successfully created under the Retention Plan Name of \"{2}\" || ID of \"{3}\""
                return Strings.GetString( "STR_RC_LOGX_RIM_CREATE_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name, 
                    RetentionPlan.Name, 
                    RetentionPlan.ID );                
            }

            /// <summary>
            /// Set-only from outside: the getter is private and used just by FormatMessage.
            /// </summary>
            internal RetentionPlan RetentionPlan
            {
                private get { return _retentionPlan; }
                set
                {
                    // Setting null throws in the next line, because the plan's ID is read right
                    // after the assignment.
                    _retentionPlan = value;
                    // The plan ID is also stored as ExtraInfo1 so the audit entry carries it apart
                    // from the formatted text.
                    ExtraInfo1 = _retentionPlan.ID;
                }
            }
        }

        /// <summary>
        /// Log item used when the Retention Folder was been opened.
        /// </summary>
        internal class FolderOpened : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.FolderOpened;  }  
            }
            
            /// <summary>
            /// Write-only; the value goes straight into ExtraInfo1 and is not used by the message.
            /// </summary>
            internal long EventTypeNum
            {
                set
                {
                    ExtraInfo1 = value;
                }
            }


            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_OPEN_FOLDER = Folder with ID {0} and Name \"{1}\" was successfully opened."
                return Strings.GetString( "STR_RC_LOGX_RIM_OPEN_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when the Retention Folder was been destroyed.
        /// </summary>
        internal class FolderDestroyed : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.FolderDestroyed;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_DESTROY_FOLDER = Folder with ID {0} and Name \"{1}\" was successfully destroyed.
                return Strings.GetString( "STR_RC_LOGX_RIM_DESTROY_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when the Retention Folder was been purged.
        /// </summary>
        internal class FolderPurged : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.FolderPurged;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_PURGE_FOLDER = Folder with ID {0} and Name \"{1}\" was successfully purged.
                return Strings.GetString( "STR_RC_LOGX_RIM_PURGE_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when the Retention Folder was been retained.
        /// </summary>
        internal class FolderRetained : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.FolderRetained;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_RETAIN_FOLDER = Folder with ID {0} and Name \"{1}\" was successfully retained.
                return Strings.GetString( "STR_RC_LOGX_RIM_RETAIN_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when the Retention Folder was been deleted.
        /// </summary>
        internal class FolderDeleted : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // The event value is named FolderDelete, unlike the other Folder* values.
                get{  return RimLogAuditEntry.RimLogEvent.FolderDelete;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // Takes folder ID then name, matching the other folder messages.
                return Strings.GetString( "STR_RC_LOGX_RIM_DELETE_FOLDER", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }


        /// <summary>
        /// Log item used when a Doc has been added.
        /// </summary>
        internal class DocumentAdded : DocumentRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // The status text comes from Folder.ManagedStatusToText with the server log
                // locale, so it follows the log language rather than the user's.
                get{  return RimLogAuditEntry.RimLogEvent.DocAdded;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_DOCADDED = Document with ID {0}, Name \"{1}\", and ManagedStatus \"{2}\" was successfully added to Folder  with ID {3}, and Name \"{4}\"."
                return
                    Strings.GetString( "STR_RC_LOGX_RIM_DOCADDED", 
                    ServerLogLocale, 
                    this.Document.ID, 
                    this.Document.Name,
                    Folder.ManagedStatusToText( _managedStatus, ServerLogLocale ),
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when a document has been removed.
        /// </summary>
        internal class DocumentRemoved : DocumentRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                // Same arguments and order as DocumentAdded; only the resource key and event
                // differ.
                get{  return RimLogAuditEntry.RimLogEvent.DocRemoved;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_DOCREMOVED = Document with ID {0}, Name \"{1}\", and ManagedStatus \"{2}\" was successfully removed from Folder  with ID {3}, and Name \"{4}\"."
                return Strings.GetString( "STR_RC_LOGX_RIM_DOCREMOVED", 
                    ServerLogLocale, 
                    this.Document.ID, 
                    this.Document.Name,
                    Folder.ManagedStatusToText( _managedStatus, ServerLogLocale ),
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }


        /// <summary>
        /// Log item used when a Retention Hold was placed.
        /// </summary>
        internal class HoldPlaced : HoldRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.HoldPlaced;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_PLACED_HOLD = Retention Hold with ID \"{0}\", Name \"{1}\" , and Description \"{2}\" was successfully placed on folder with ID {3}, and Name \"{4}\".";
                string tName        = String.Empty;
                // When no hold reason is set the message shows ID 0 and an empty name instead of
                // failing.
                long tHoldReasonID  = 0;
                
                // Only the reason is null-checked; SpecificHold is read unconditionally, so it
                // must be set.
                if( null != SpecificHoldReason )
                {
                    tName = SpecificHoldReason.Name;
                    tHoldReasonID  = SpecificHoldReason.ID;
                }
                // The {0} ID slot holds the hold reason's ID, not the hold's own ID.
                return Strings.GetString( "STR_RC_LOGX_RIM_PLACED_HOLD", 
                    ServerLogLocale, 
                    tHoldReasonID, 
                    tName,
                    SpecificHold.Description, 
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }

        /// <summary>
        /// Log item used when a Retention Hold was removed.
        /// </summary>
        internal class HoldRemoved : HoldRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.HoldRemoved;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_REMOVED_HOLD = Retention Hold with ID {0}, Name \"{1}\" , and Description \"{2}\" was successfully removed from folder with ID {3}, and Name \"{4}\".";
                string tName        = String.Empty;
                // Same fallback as HoldPlaced: ID 0 and empty name when no reason is given.
                long tHoldReasonID  = 0;
                
                if( null != SpecificHoldReason )
                {
                    tName = SpecificHoldReason.Name;
                    tHoldReasonID  = SpecificHoldReason.ID;
                }
                // As in HoldPlaced, the first ID is the hold reason's ID and SpecificHold must not
                // be null.
                return Strings.GetString( "STR_RC_LOGX_RIM_REMOVED_HOLD", 
                    ServerLogLocale, 
                    tHoldReasonID,
                    tName,
                    SpecificHold.Description, 
                    this.Folder.ID,
                    this.Folder.Name );
            }

        }

        /// <summary>
        /// Log item used when a Folder is given final approval.
        /// </summary>
        internal class ApprovedDisposition : StandardRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.ApprovedDisposition;  }  
            }

            private User _user = null;

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // A missing user leaves the name blank, so the approval is still logged.
                string tUserName = String.Empty;
                if( null != User )
                {
                    tUserName = User.DisplayName;
                }

                // STR_RC_LOGX_RIM_FINAL_APPROVAL = Folder with ID {0}, Name \"{1}\" has been given final approval for destruction by User \"{2}\".";
                return Strings.GetString( "STR_RC_LOGX_RIM_FINAL_APPROVAL", 
                    ServerLogLocale, 
                    this.Folder.ID, 
                    this.Folder.Name,
                    tUserName );

            }

            internal User User
            {
                get { return _user; }
                set { _user = value; }
            }
        }

        /// <summary>
        /// Log item used when a Document was removed due to the folder being deleted.
        /// </summary>
        internal class DocRemovedByFolderDeletion : DocumentRimLogItem
        {
            /// <summary>
            /// The RIM log action for this item.
            /// </summary>
            public override RimLogAuditEntry.RimLogEvent LogAction 
            {
                get{  return RimLogAuditEntry.RimLogEvent.DocRemovedByFolderDeletion;  }  
            }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // STR_RC_LOGX_RIM_DOCREMOVED_FOLDERDEL = Document with ID {0}, and Name \"{1}\" was successfully removed from Folder with ID {2}, and Name \"{3}\" as a result of the folder deletion."
                return Strings.GetString( "STR_RC_LOGX_RIM_DOCREMOVED_FOLDERDEL", 
                    ServerLogLocale, 
                    this.Document.ID, 
                    this.Document.Name,
                    this.Folder.ID, 
                    this.Folder.Name );
            }
        }
    }
}
