using System;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Represents workflow items that are supported by a given task.
    /// </summary>
    public class SupportedWorkItemType
    {
        /// <summary>
        /// Represents all work items (documents, folders, work views, and entity items) as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType All = new SupportedWorkItemType( WorkItemType.All, 0 );
        /// <summary>
        /// Represents all documents as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType Document = new SupportedWorkItemType( WorkItemType.Document, 0 );
        /// <summary>
        /// Represents all folders as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType Folder = new SupportedWorkItemType( WorkItemType.Folder, 0 );
        /// <summary>
        /// Represents all work views as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType WorkviewItem = new SupportedWorkItemType( WorkItemType.WorkViewItem, 0 );
        /// <summary>
        /// Represents all medical charts as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType MedicalChart = new SupportedWorkItemType( WorkItemType.MedicalChart, 0 );
        /// <summary>
        /// Represents all EIS message items as supported by a given task.
        /// </summary>
        public static readonly SupportedWorkItemType EISMessageItem = new SupportedWorkItemType( WorkItemType.EISMessageItem, 0 );

		/// <summary>
		/// Entity type 0 means no particular entity type. The shared static instances all use 0.
		/// </summary>
		private readonly WorkItemType _contentType;
		private readonly long _entityTypeID;
		
		private SupportedWorkItemType( WorkItemType contentType, long entityTypeID )
        {
			Guard.VerifyArgumentGreaterThanEqualZero( entityTypeID, nameof( entityTypeID ) );
			
			_contentType = contentType;
			_entityTypeID = entityTypeID;
		}
		
		/// <summary>
		/// Gets the work item type configuration option.
		/// </summary>
		public WorkItemType ContentType {
			get { return _contentType; }
		}
		
		/// <summary>
		/// Gets the entity type ID for entity item configuration option.
		/// </summary>
		public long EntityTypeID {
			get { return _entityTypeID; }
		}

		/// <summary>
		/// Creates a SupportedWorkItemType instance from item type and entity type id.
		/// </summary>
		/// <param name="itemType">The item type that is supported.</param>
		/// <param name="entityTypeID">The entity type id of the entity types that are supported. 0 means no particular entity type.</param>
		/// <returns>A SupportedWorkItemType instance with the given configuration parameters.</returns>
		public static SupportedWorkItemType Create( WorkItemType itemType, long entityTypeID = 0 )
        {
			Guard.VerifyArgumentGreaterThanEqualZero( entityTypeID, nameof( entityTypeID ) );

			// When the entity type is zero, a known item type returns its shared instance, so the
			// same arguments give the same object. Any other item type, or a nonzero entity type,
			// gets a new instance, so equality must not depend on reference identity.
			if( entityTypeID == 0 )
            {
				switch( itemType ) {
					case WorkItemType.All:
						return All;
					case WorkItemType.Document:
						return Document;
					case WorkItemType.Folder:
						return Folder;
					case WorkItemType.WorkViewItem:
						return WorkviewItem;
					case WorkItemType.MedicalChart:
						return MedicalChart;
					case WorkItemType.EISMessageItem:
						return EISMessageItem;
				}
			}
			
			return new SupportedWorkItemType( itemType, entityTypeID );
		}

		public override string ToString()
        {
			// Only entity items include the entity type ID, for example "EntityItem - 42". Other
			// kinds print just the type name.
			if( _contentType == WorkItemType.EntityItem )
				return string.Format( "{0} - {1}", _contentType, _entityTypeID );
			
			return Convert.ToString( _contentType );
		}
    }
}
