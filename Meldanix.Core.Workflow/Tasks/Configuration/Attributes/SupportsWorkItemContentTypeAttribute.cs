using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Attributes
{
    /// <summary>
    /// Describes which <see cref="WorkItemType"/> is supported by the decorated Task.
    /// This base class can be sub-classed to provide corresponding 
    /// WorkItemContentType values for child classes. This attribute
    /// may be added multiple times to allow for actions to define
    /// support for multiple types of work items. This replaces the
    /// mechanism of metadata.exclude.DocRenderingInfoFlags to relay
    /// supported work items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class SupportsWorkItemContentTypeAttribute : Attribute
	{
		/// <summary>
		/// Stored only; no check ties the content class to a document type.
		/// </summary>
		private readonly WorkItemType _type;
		private readonly long _contentClassID;
		/// <summary>
		/// Not readonly, because attribute named arguments set it after the constructor runs.
		/// </summary>
		private WorkItemType _exceptType;
		/// <summary>
		/// Constuct a new <see cref="SupportsWorkItemContentTypeAttribute"/> with
		/// the specified <paramref name="type"/>
		/// </summary>
		/// <param name="type">The work item type</param>
		public SupportsWorkItemContentTypeAttribute(WorkItemType type)
		{
			_type = type;
		}

		/// <summary>
		/// Supports process work items whose content is one of <paramref name="processContentType"/>.
		/// </summary>
		public SupportsWorkItemContentTypeAttribute(ProcessContentType processContentType)
			: this(WorkItemType.Process)
		{
			ProcessContentType = processContentType;
		}

		/// <summary>
		/// The process contents supported, when <see cref="WorkItemType"/> is a process.
		/// </summary>
		public ProcessContentType ProcessContentType { get; }

		/// <summary>
		/// Construct a new <see cref="SupportsWorkItemContentTypeAttribute"/> with
		/// the specified <paramref name="type"/> and the specified <see cref="ContentClass"/>
		/// name
		/// </summary>
		/// <param name="type"></param>
		/// <param name="contentClassID"></param>
        public SupportsWorkItemContentTypeAttribute(WorkItemType type, long contentClassID)
		{
			_type = type;
			_contentClassID = contentClassID;
		}

		/// <summary>
		/// The <see cref="WorkItemType"/> supported
		/// </summary>
		public WorkItemType WorkItemType
		{
			get { return _type; }
		}

		/// <summary>
		/// If the work item type is a document, and the content type
		/// has a specific class type associated with it, this property
		/// can be used to create a representation of the content type the
		/// decorated action supports
		/// </summary>
		public long ContentClassID
		{
			get { return _contentClassID; }
		}

		/// <summary>
		/// If <see cref="WorkItemType"/> is <see cref="WorkItemType.All"/>, then
		/// this propery specifies work item types to exclude from support
		/// </summary>
		public WorkItemType ExceptWorkItemType
		{
			// Defaults to the enum's zero value when it was never set.
			get
			{
				return _exceptType;
			}
			set
			{
				// Checked when set, so applying the attribute with this named argument and a type
				// other than All throws when the attribute is instantiated by reflection.
				if (_type != WorkItemType.All)
				{
					throw new ArgumentException("ExceptWorkItemType can only be set if WorkitemType is WorkItemContentType.All");
				}
				_exceptType = value;
			}
		}
    }
}
