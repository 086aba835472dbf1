/*
 * Defines BAPIEXTC, a row of four string fields serialized as unqualified FIELD1 to FIELD4
 * elements, and BAPIEXTCTable, a CollectionBase list of those rows. The row does no parsing or
 * length checks, so the text the caller sets is carried unchanged, and null fields are dropped
 * from XmlSerializer output. The table follows the same pattern as BAPIESUHCTable.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIEXTC")]
	public class BAPIEXTC : ISAPType {

		private string _Field1;
		private string _Field2;
		private string _Field3;
		private string _Field4;

		/// <summary>
		/// All four fields share one shape. The class neither splits nor joins their text, so any
		/// structure inside it is left to the caller.
		/// </summary>
		[XmlElement("FIELD1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Field1 {
			get {
				return this._Field1;
			}
			set {
				this._Field1 = value;
			}
		}

		[XmlElement("FIELD2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Field2 {
			get {
				return this._Field2;
			}
			set {
				this._Field2 = value;
			}
		}

		[XmlElement("FIELD3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Field3 {
			get {
				return this._Field3;
			}
			set {
				this._Field3 = value;
			}
		}

		[XmlElement("FIELD4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Field4 {
			get {
				return this._Field4;
			}
			set {
				this._Field4 = value;
			}
		}
	}

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIEXTC")]
	public class BAPIEXTCTable : System.Collections.CollectionBase, ISAPType  {

		public System.Type GetElementType() {
			return typeof(BAPIEXTC);
		}

		public object CreateNewRow() {
			return new BAPIEXTC();
		}

		/// <summary>
		/// Out-of-range indexes throw ArgumentOutOfRangeException, and storing null throws
		/// ArgumentNullException.
		/// </summary>
		public BAPIEXTC this[int index] {
			get {
				return (BAPIEXTC)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int Add(BAPIEXTC value) {
			return List.Add(value);
		}


		public void Insert(int index, BAPIEXTC value) {
			List.Insert(index, value);
		}

		public int IndexOf(BAPIEXTC value) {
			return List.IndexOf(value);
		}

		public bool Contains(BAPIEXTC value) {
			return List.Contains(value);
		}

		public void Remove(BAPIEXTC value) {
			List.Remove(value);
		}

		public void CopyTo(BAPIEXTC[] array, int index) {
			List.CopyTo(array, index);
		}
	}
}
