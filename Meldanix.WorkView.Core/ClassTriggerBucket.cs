using FenteLor;
using Meldanix.WorkView.Attributes;
using System;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Class representing a trigger bucket
	/// </summary>
	class ClassTriggerBucket : BasicDataObjectContainer<rmclasstrigbucket>, IClassTriggerBucket
	{
		public ClassTriggerBucket(
			rmclasstrigbucket dataObject)
			: base(dataObject)
		{

		}

		/// <summary>
		/// Unique ID of execution Bucket
		/// </summary>
		[DatabaseColumn("classtrigbucketid")]
		public long ID
		{
			get { return this.DataObject.classtrigbucketid; }
		}

		/// <summary>
		/// Dotted Address - Target Specification?
		/// </summary>
		[DatabaseColumn("targetaddress")]
		public string TargetAddress
		{
			// Resolved against the trigger's target-related class, not against the trigger's own
			// class.
			get { return this.DataObject.targetaddress; }
		}

		/// <summary>
		/// Operator to use in In-Memory Filter
		/// </summary>
		[DatabaseColumn("testoperator")]
		public wvOperator TestOperator
		{
			get { return (wvOperator)this.DataObject.testoperator; }
		}

		/// <summary>
		/// Value to be compared to Attribute Value using Operator in In-Memory Filter
		/// </summary>
		[DatabaseColumn("testvalue")]
		public string TestValue
		{
			// Stored as text; it is compared with the attribute value using TestOperator.
			get { return this.DataObject.testvalue; }
		}

		/// <summary>
		/// ID of the Trigger that owns this bucket
		/// </summary>
		[DatabaseColumn("clastriggerid")]
		public long ClassTriggerID => DataObject.clastriggerid;
	}
}
