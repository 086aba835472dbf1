/*
 * Wraps one rmclasssecurityattribute row as a read-only view, each expression-bodied property
 * returning its column from the row on every read, with nothing cached or validated. Operator and
 * Flags come back as raw longs and are not converted to any enum here.
 */
using FenteLor;
using Meldanix.WorkView.Attributes;
using System;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Class representing one class security attributes mapping 
	/// </summary>
	public class ClassSecurityAttribute : BasicDataObjectContainer<rmclasssecurityattribute>, IClassSecurityAttribute
	{
		public ClassSecurityAttribute(
			rmclasssecurityattribute dataObject)
			: base(dataObject)
		{
		}

		[DatabaseColumn("classsecurityattributeid")]
		public long ID => DataObject.classsecurityattributeid;

		[DatabaseColumn("classid")]
		public long ClassID => DataObject.classid;

		[DatabaseColumn("sequenceid")]
		public long SequenceID => DataObject.sequenceid;

		[DatabaseColumn("tokenname")]
		public string TokenName => DataObject.tokenname;

		[DatabaseColumn("dataaddress")]
		public string DataAddress => DataObject.dataaddress;

		[DatabaseColumn("rmoperator")]
		public long Operator => DataObject.rmoperator;

		[DatabaseColumn("flags")]
		public long Flags => DataObject.flags;
	}
}
