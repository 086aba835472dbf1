using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Disconnected Action is an interface object that represents an action on a disconnected client.
    /// These actions are represeted as Stubs in the Action Queue.  Their purpose is to take an action
    /// that has occured in a Disconnected Scenario and present it to the user.  This allows the user
    /// to make informed decisions when moving data from a disconnected database back into a connected
    /// database.
    /// </summary>
    /// <remarks>
    /// There should never be a reason to create a <see cref="DisconnectedAction"/>.
    /// Only the DisconnectedClient should be able to create these objects.
    /// </remarks>
    [TypeConverter(typeof(DisconnectedActionConverter))]
    [DisplayName]
    public class DisconnectedAction : GenericDisconnectedObject<DisconnectedAction>, IWithDocumentID
    {
        /// <summary>
        /// DocumentID and RemoteDocumentID are copied as they are. SystemActionType is applied only
        /// when it has a value, so a missing one leaves the constructor's None.
        /// </summary>
        internal static readonly ElementDeserializer<DisconnectedAction> Deserializer =
            ElementSerializerFactory.BuildDeserializer<DisconnectedAction>()
                .SetProperty("DocumentID")
                .SetProperty("RemoteDocumentID")
                .SetFromValue<long>("SystemActionType", (d, val) =>
                {
                    if (val.HasValue)
                    {
                        // The stored long is cast to ActionType without checking that it is a
                        // defined member.
                        d.DisconnectionActionType = (ActionType)val.Value;
                    }
                })
                .CreateDeserializer();

        /// <summary>
        /// The type of action represented by the object
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// No action
            /// </summary>
            None = 0,

            /// <summary>
            /// The matching document in the server database was deleted.
            /// </summary>
            DeletedDocument,
            /// <summary>
            /// The physical document was removed by a retention policy, leaving behind an unloaded document.
            /// </summary>
            RemovedDocument,
            /// <summary>
            /// The document is only removed from the briefcase's synchronization.
            /// </summary>
            DeleteFromSynchronization,
            /// <summary>
            /// The document, back in normal use on the server, is checked in on the client.
            /// </summary>
            CheckIn
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="DisconnectedAction"/> object.
        /// </summary>
        public DisconnectedAction()
            : this(ActionType.None, 0L)
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="DisconnectedAction"/> object.
        /// </summary>
        /// <param name="type">An action type such as <see cref="ActionType.DeletedDocument"/></param>
        /// <param name="documentId">The document ID for the document identified as performing the action.
        /// This could be the deleted document or the document whose processing caused an instance of 
        /// the document to be deleted.</param>
        public DisconnectedAction(ActionType type, long documentId)
        {
            // These go through the property setters, so construction writes the bag and raises
            // change events.
            DisconnectionActionType = type;
            DocumentID = documentId;
        }

        /// <summary>
        /// Gets or sets the Disconneted action type for the object.
        /// </summary>
        [Category]
        public ActionType DisconnectionActionType
        {
            // The type is kept as a long under "SystemActionType". An unset key reads as 0, which
            // is None.
            get { return (ActionType) GetValue<long>("SystemActionType"); }
            set { SetValue<long>("SystemActionType", (int)value); }
        }

        /// <summary>
        /// Gets or sets the document ID for the document on the server that was deleted or removed and that will be
        /// loaded into the <see cref="DataSourceManager.DisconnectedDataSourceID"/> database in the case of committing 
        /// the disconnected changes.
        /// </summary>
        [Category]
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }

        /// <summary>
        /// Gets or sets the document ID for the document that is stored in the local disconnected database.
        /// </summary>
        [Category]
        public long RemoteDocumentID
        {
            get { return GetValue<long>("RemoteDocumentID"); }
            set { SetValue("RemoteDocumentID", value); }
        }

        [Category]
        internal override ReadOnlyCollection<string> PropertyNames
        {
            get
            {
                // A new collection is built on each read. These names drive IsElementSchemaMatch
                // and ToDebugString.
                return new ReadOnlyCollection<string>(new []
                {
                    "SystemActionType",
                    "DocumentID",
                    "RemoteDocumentID"
                });
            }
        }

        /// <summary>
        /// Gets or sets the timestamp for the Disconnected object.
        /// </summary>
        protected override System.Data.Linq.Binary Timestamp { get; set; }

        /// <inheritdoc />
        public override string GetHashString()
        {
            // Two actions with the same type, IDs and action get the same string. For example,
            // RemoteDocumentID 7 and DocumentID 42 give
            // "Meldanix.Disconnected.Core.DisconnectedAction|7|42|DeletedDocument".
            return GetType() + "|" + RemoteDocumentID + "|" + DocumentID + "|" + DisconnectionActionType;
        }
    }

    /// <summary>
    /// Disconnected Action Type Converter
    /// </summary>
    internal sealed class DisconnectedActionConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                            object value, Type destinationType)
        {
            DisconnectedAction da = value as DisconnectedAction;

            // Any other value or destination type goes to the expandable converter's default
            // handling.
            if (da != null && destinationType == typeof(string))
            {
                // This shows DocumentID, not RemoteDocumentID. For example: "ApplyAction
                // 'DeletedDocument' to document ID=42".
                return string.Format(culture, "ApplyAction '{0}' to document ID={1}", da.DisconnectionActionType, da.DocumentID);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
