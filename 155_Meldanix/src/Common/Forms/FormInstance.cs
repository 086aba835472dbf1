using System;
using System.Collections.Generic;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A filled-in instance of a form template, read and written through its data adapter.
    /// </summary>
    public class FormInstance : IDisposable
    {
        private readonly Dictionary<AttachmentFormField, AttachmentCollection> _attachmentsByField = new Dictionary<AttachmentFormField, AttachmentCollection>();
        private readonly Dictionary<RepeaterFormField, Tuple<long, IEnumerable<RepeaterItem>>> _itemsByRepeater = new Dictionary<RepeaterFormField, Tuple<long, IEnumerable<RepeaterItem>>>();
        private readonly Dictionary<NestedTableFormField, NestedTableInstance> _instancesByTable = new Dictionary<NestedTableFormField, NestedTableInstance>();

        /// <summary>The ID of the form instance.</summary>
        public long ID { get; set; }

        /// <summary>True until the instance is stored (it has no ID yet).</summary>
        public bool IsNew => ID <= 0;

        /// <summary>The form template (revision) the instance was filled in on.</summary>
        public UnityForm Form { get; set; }

        /// <summary>The adapter that holds the instance's data.</summary>
        public UnityFormDataAdapter DataAdapter { get; private set; }

        /// <summary>
        /// The instance of <paramref name="template"/> whose data the adapter holds.
        /// </summary>
        public static FormInstance LoadInstance(UnityForm template, UnityFormDataAdapter dataAdapter)
        {
            return new FormInstance { Form = template, DataAdapter = dataAdapter };
        }

        /// <summary>The field's value as the instance's adapter holds it.</summary>
        public bool TryGetFieldValue(FormFieldBase field, out FieldValue value)
        {
            value = null;
            return field is FormField formField && DataAdapter != null && DataAdapter.TryGetValue(formField, out value);
        }

        /// <summary>
        /// The attachments of the field, read from the adapter once and kept for the instance;
        /// false when the adapter holds none for it.
        /// </summary>
        public bool TryGetAttachments(AttachmentFormField attachmentField, ref AttachmentCollection attachments)
        {
            AttachmentCollection value;
            if (!_attachmentsByField.TryGetValue(attachmentField, out value))
            {
                if (DataAdapter == null || !DataAdapter.TryGetAttachments(attachmentField, out value))
                {
                    return false;
                }
                _attachmentsByField[attachmentField] = value;
            }
            attachments = value;
            return true;
        }

        /// <summary>
        /// The items of the repeater and the key of its next item, read from the adapter once and
        /// kept for the instance (read again when <paramref name="reload"/> is set); false when the
        /// adapter holds none for it.
        /// </summary>
        public bool TryGetRepeaterItems(RepeaterFormField repeater, ref long nextItemKey, ref IEnumerable<RepeaterItem> items, bool reload)
        {
            Tuple<long, IEnumerable<RepeaterItem>> value;
            if (reload || !_itemsByRepeater.TryGetValue(repeater, out value))
            {
                long key;
                IEnumerable<RepeaterItem> read;
                if (DataAdapter == null || !DataAdapter.TryGetRepeaterItems(repeater, out key, out read))
                {
                    return false;
                }
                value = Tuple.Create(key, read);
                _itemsByRepeater[repeater] = value;
            }
            nextItemKey = value.Item1;
            items = value.Item2;
            return true;
        }

        /// <summary>
        /// The instance data of the nested table, read from the adapter once and kept for the
        /// instance (read again when <paramref name="reload"/> is set); false when the adapter
        /// holds none for it.
        /// </summary>
        public bool TryGetNestedTableInstanceData(NestedTableFormField table, ref NestedTableInstance instance, bool reload)
        {
            NestedTableInstance value;
            if (reload || !_instancesByTable.TryGetValue(table, out value))
            {
                if (DataAdapter == null || !DataAdapter.TryGetNestedTableInstance(table, out value))
                {
                    return false;
                }
                _instancesByTable[table] = value;
            }
            instance = value;
            return true;
        }

        /// <summary>
        /// Has the adapter fetch the attachments the instance read but could not load yet.
        /// </summary>
        public void TryFetchMissingAttachments(UnityFormDataAdapter dataAdapter)
        {
            foreach (AttachmentCollection collection in _attachmentsByField.Values)
            {
                dataAdapter.TryFetchMissingAttachments(collection);
            }
        }

        /// <summary>
        /// Lets go of the attachments read and of the adapter, disposing an adapter that holds
        /// resources.
        /// </summary>
        public void Dispose()
        {
            _attachmentsByField.Clear();
            _itemsByRepeater.Clear();
            _instancesByTable.Clear();
            (DataAdapter as IDisposable)?.Dispose();
            DataAdapter = null;
        }
    }
}
