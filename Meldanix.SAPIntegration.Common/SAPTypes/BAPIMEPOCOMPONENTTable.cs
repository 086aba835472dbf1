/*
 * Turns CollectionBase into a list of BAPIMEPOCOMPONENT rows; GetElementType and CreateNewRow
 * expose and build the row type for generic code. Null entries are rejected by CollectionBase, and
 * lookups compare by reference.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[System.Serializable]
	[BAPIInformationAttribute(ABAPName="BAPIMEPOCOMPONENT")]
	public  class BAPIMEPOCOMPONENTTable : System.Collections.CollectionBase, ISAPType
	{
		public System.Type GetElementType()
		{
			return typeof(BAPIMEPOCOMPONENT);
		}

		public object CreateNewRow()
		{
			return new BAPIMEPOCOMPONENT();
		}

		public BAPIMEPOCOMPONENT this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if an object of another type was added
				// through the untyped IList interface.
				return (BAPIMEPOCOMPONENT)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		public int Add(BAPIMEPOCOMPONENT value)
		{
			return base.List.Add((object) value);
		}

		public void Insert(int index, BAPIMEPOCOMPONENT value)
		{
			base.List.Insert(index, (object) value);
		}

		public int IndexOf(BAPIMEPOCOMPONENT value)
		{
			return base.List.IndexOf((object) value);
		}

		public bool Contains(BAPIMEPOCOMPONENT value)
		{
			return base.List.Contains((object) value);
		}

		public void Remove(BAPIMEPOCOMPONENT value)
		{
			base.List.Remove((object) value);
		}

		public void CopyTo(BAPIMEPOCOMPONENT[] array, int index)
		{
			base.List.CopyTo(array, index);
		}
	}
}
