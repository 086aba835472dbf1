/*
 * Typed DataObjectList holding FieldApplication items, returned by the loader.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
	public class FieldApplicationList : DataObjectList<FieldApplication>
	{
		#region Constructors
		public FieldApplicationList() : base()
		{
		}
		#endregion Constructors

	}
}
