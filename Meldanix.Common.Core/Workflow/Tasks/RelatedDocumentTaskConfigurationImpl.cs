/*
 * Holds the settings by which a task finds the documents related to its work item, and reports
 * each effective change through BeforeChanged and Changed. All setters go through SetField, which
 * raises the events only when the new value differs from the stored one; Clone builds a separate
 * copy without raising events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related document configuration of a task, as read from the task's database row.
    /// </summary>
    public class RelatedDocumentTaskConfigurationImpl : IRelatedDocumentTaskConfiguration
    {
        private RelatedDocumentConfigurationType _relatedType;
        private ItemID _documentTypeID;
        private ItemID _folderTypeID;
        /// <summary>
        /// Starts as an empty sequence rather than null, and the setter keeps it that way, so
        /// readers can enumerate CommonKeywordTypes without a null check.
        /// </summary>
        private IEnumerable<ICommonKeywordType> _commonKeywordTypes = Enumerable.Empty<ICommonKeywordType>();
        private bool _requireAllCommonKeywords;
        private bool _lockRelated;

        public event EventHandler BeforeChanged;

        public event EventHandler Changed;

        public RelatedTaskConfigurationType RelatedTaskConfigurationType => RelatedTaskConfigurationType.Documents;

        public RelatedDocumentConfigurationType RelatedType
        {
            get => _relatedType;
            set => SetField(ref _relatedType, value);
        }

        public ItemID DocumentTypeID
        {
            get => _documentTypeID;
            set => SetField(ref _documentTypeID, value);
        }

        public ItemID FolderTypeID
        {
            get => _folderTypeID;
            set => SetField(ref _folderTypeID, value);
        }

        public IEnumerable<ICommonKeywordType> CommonKeywordTypes
        {
            get => _commonKeywordTypes;
            // Null is stored as an empty sequence. SetField does not compare item by item, so
            // assigning a new sequence with the same keyword types still raises both events.
            set => SetField(ref _commonKeywordTypes, value ?? Enumerable.Empty<ICommonKeywordType>());
        }

        public bool RequireAllCommonKeywords
        {
            get => _requireAllCommonKeywords;
            set => SetField(ref _requireAllCommonKeywords, value);
        }

        public bool LockRelated
        {
            get => _lockRelated;
            set => SetField(ref _lockRelated, value);
        }

        public IRelatedTaskConfiguration Clone()
        {
            return new RelatedDocumentTaskConfigurationImpl
            {
                _relatedType = _relatedType,
                _documentTypeID = _documentTypeID,
                _folderTypeID = _folderTypeID,
                _commonKeywordTypes = _commonKeywordTypes.ToList(),
                _requireAllCommonKeywords = _requireAllCommonKeywords,
                _lockRelated = _lockRelated,
            };
        }

        private void SetField<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            // Raised before the store, so handlers can still read the old value.
            BeforeChanged?.Invoke(this, EventArgs.Empty);
            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
