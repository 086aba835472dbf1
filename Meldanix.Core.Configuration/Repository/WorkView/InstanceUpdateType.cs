/*
 * Lists the column changes an instance update can make (insert, delete, resize, retype), numbered
 * from 0 and marked EnumMember for serialization.
 */
using System.Runtime.Serialization;

namespace Meldanix.Core.Configuration.Repository.WorkView
{
	public enum InstanceUpdateType
	{
		[EnumMember]
		InsertNewColumn = 0,

		[EnumMember]
		DeleteExistingColumn,

		[EnumMember]
		UpdateColumnLength,

		[EnumMember]
		UpdateColumnDataType
	}
}
