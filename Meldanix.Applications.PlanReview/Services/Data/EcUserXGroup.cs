/*
 * Wraps an ecuserxgroup data object and passes user and group numbers straight through to its
 * fields. The list type only narrows DataObjectList to this wrapper and adds no members.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Services.Data
{
	public class EcUserXGroup
		: DataObjectContainer<ecuserxgroup>
	{
		#region Public Properties

		public ecuserxgroup DataObject
		{
			get
			{
				return this.dataObject;
			}
		}

		public long UserID {
			get {
				return this.dataObject.ecusernum;
			}
			set {
				this.dataObject.ecusernum = value;
			}
		}

		public long GroupID {
			get {
				return this.dataObject.ecgroupnum;
			}
			set {
				this.dataObject.ecgroupnum = value;
			}
		}

		#endregion
	}

	public class EcUserxGroupList
		: DataObjectList<EcUserXGroup>
	{
	}
}
