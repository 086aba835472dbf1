using Meldanix.Common.Core.Healthcare;
namespace Meldanix.Core.MedicalRecords
{
	public class PhysicianSearchProperties : AbstractSearchProperties
	{
		private string _name;

		public string Name
		{
			get
			{
				return _name;
			}
			// Null or empty values are ignored, so once a name is set it cannot be cleared.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_name = value;
				}
			}
		}

		public string FirstName
		{
			get;
			set;
		}

		public string LastName
		{
			get;
			set;
		}

		public long? SpecialtyID
		{
			get;
			set;
		}

		public PhysicianSearchProperties(Session session)
			: base(session)
		{
		}
	}
}
