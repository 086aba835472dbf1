/*
 * Turns CollectionBase into a list typed to BAPIMEPOADDRDELIVERY rows: GetElementType and
 * CreateNewRow let generic code learn and build the row type, and the other members forward to the
 * base List after casting to object. CollectionBase rejects null entries, and IndexOf, Contains
 * and Remove compare by reference because the row class does not override Equals.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	[System.Serializable]
	[BAPIInformationAttribute(ABAPName="BAPIMEPOADDRDELIVERY")]
	public  class BAPIMEPOADDRDELIVERYTable : System.Collections.CollectionBase, ISAPType
	{
		public System.Type GetElementType()
		{
			return typeof(BAPIMEPOADDRDELIVERY);
		}

		public object CreateNewRow()
		{
			return new BAPIMEPOADDRDELIVERY();
		}

		public BAPIMEPOADDRDELIVERY this[int index]
		{
			get
			{
				return (BAPIMEPOADDRDELIVERY)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		public int Add(BAPIMEPOADDRDELIVERY value)
		{
			return base.List.Add((object) value);
		}

		public void Insert(int index, BAPIMEPOADDRDELIVERY value)
		{
			base.List.Insert(index, (object) value);
		}

		public int IndexOf(BAPIMEPOADDRDELIVERY value)
		{
			return base.List.IndexOf((object) value);
		}

		public bool Contains(BAPIMEPOADDRDELIVERY value)
		{
			return base.List.Contains((object) value);
		}

		public void Remove(BAPIMEPOADDRDELIVERY value)
		{
			base.List.Remove((object) value);
		}

		public void CopyTo(BAPIMEPOADDRDELIVERY[] array, int index)
		{
			base.List.CopyTo(array, index);
		}
	}
}
