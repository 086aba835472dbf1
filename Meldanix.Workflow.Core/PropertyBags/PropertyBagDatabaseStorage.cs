/*
 * Stores one property bag in the database table chosen by Tdataobject, with the bag identified by
 * a row identifier fixed at construction. The constructor gets a data access for that table and
 * the session's data source from the provider. Every load, read, write and delete then passes the
 * same scope to it. Save turns a list of pending changes into one batched delete followed by
 * per-property writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// Tdataobject must be a table registered with the provider; otherwise the constructor throws
    /// from GetDataAccessForTable.
    /// </summary>
    internal class PropertyBagDatabaseStorage<Tdataobject> : IPropertyBagStorage where Tdataobject : DataObject, new()
    {
        private readonly IPropertyBagDatabaseStorageRowIdentifier _scope;
        private readonly Meldanix.Workflow.Data.IPropertyBagDataAccess _dataAccess;

        #region Constructor

        /// <summary>
        /// All three arguments are checked before the provider is called, so a null provider fails
        /// as an argument error.
        /// </summary>
        public PropertyBagDatabaseStorage(Meldanix.ISession session, IPropertyBagDatabaseStorageRowIdentifier scope, IPropertyBagDataAccessProvider propertyBagDataAccessProvider)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(scope, nameof(scope));
            Guard.VerifyArgumentNotNull(propertyBagDataAccessProvider, nameof(propertyBagDataAccessProvider));

            _scope = scope;
            // Resolved once here and reused by every later call, which ties this storage to the
            // session's DataSourceName at construction time.
            _dataAccess = propertyBagDataAccessProvider.GetDataAccessForTable<Tdataobject>(session.DataSourceName);
        }

        #endregion

        #region IPropertyBagStorage Implementation

        public bool IsDictionarySingleton { get { return false; } }

        public IDictionary<string, IPropertyBagValue> Load(IPropertyBagValueProvider valueProvider)
        {
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));

            // The whole bag for the scope is read in one call, and the dictionary the data access
            // builds is returned as is.
            return _dataAccess.LoadPropertyBagContents(_scope, valueProvider);
        }

        public void Save(IDictionary<string, IPropertyBagValue> contents, IPropertyBagChanges changes)
        {
            Guard.DoNotVerify(contents);
            Guard.VerifyArgumentNotNull(changes, nameof(changes));

            // Delete properties being removed first...
            var deletePropertyNames =
                changes.Where(o => o.Type == PropertyBagChangeType.Remove)
                    .Select(o => o.PropertyName)
                    .ToArray();
            // All removals go in one DeleteProperties call before any write. For changes [Remove
            // "X", Add "X"], the delete runs first and the Add then stores the new value of X. The
            // array is empty when no change is a Remove.
            _dataAccess.DeleteProperties(_scope, deletePropertyNames);

            // Adds and updates are written one at a time, in the order they appear in changes.
            foreach (IPropertyBagChange change in changes)
            {
                switch (change.Type)
                {
                    case PropertyBagChangeType.Add:
                        {
                            var changeToAdd = change as IPropertyBagChangeAdd;
                            _dataAccess.SetProperty(_scope, change.PropertyName, changeToAdd.Value);
                        }
                        break;
                    case PropertyBagChangeType.Update:
                        {
                            var changeToUpdate = change as IPropertyBagChangeUpdate;
                            _dataAccess.SetProperty(_scope, change.PropertyName, changeToUpdate.NewValue);
                        }
                        break;
                    case PropertyBagChangeType.Remove:
                        {
                            // Already handled above
                        }
                        break;
                    default:
                        // Any other change type stops the loop with an exception. The batch delete
                        // and any writes made before it are not undone here.
                        throw new Exception(string.Format("Unsupported property bag change type: {0}", change.Type));
                }
            }
        }

        public bool TryGetProperty(IPropertyBagValueProvider valueProvider, string propertyName, out IPropertyBagValue propertyValue)
        {
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            return _dataAccess.TryGetProperty(_scope, valueProvider, propertyName, out propertyValue);
        }

        public void SetProperty(string propertyName, IPropertyBagValue propertyValue)
        {
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
            Guard.VerifyArgumentNotNull(propertyValue, nameof(propertyValue));

            _dataAccess.SetProperty(_scope, propertyName, propertyValue);
        }

        public bool RemoveProperty(string propertyName)
        {
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            // Wraps the name in a one-element batch and returns whatever the data access reports
            // for it.
            return _dataAccess.DeleteProperties(_scope, new[] { propertyName });
        }

        #endregion
    }
}
