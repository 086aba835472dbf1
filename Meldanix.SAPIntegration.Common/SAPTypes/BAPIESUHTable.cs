/*
 * Collects BAPIESUH rows in a typed list over CollectionBase.List, in the same pattern as
 * BAPIESUHCTable. The typed methods only forward and cast, so List's checks reject null,
 * out-of-range indexes and, in Remove, rows that are not present.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes {

	[Serializable()]
	[BAPIInformationAttribute(ABAPName="BAPIESUH")]
	public class BAPIESUHTable : System.Collections.CollectionBase, ISAPType  {

		public System.Type GetElementType() {
			return typeof(BAPIESUH);
		}

		public object CreateNewRow() {
			return new BAPIESUH();
		}

		public BAPIESUH this[int index] {
			get {
				return (BAPIESUH)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int Add(BAPIESUH value) {
			return List.Add(value);
		}


		public void Insert(int index, BAPIESUH value) {
			List.Insert(index, value);
		}

		/// <summary>
		/// Matching is by reference, since BAPIESUH does not override Equals, so a copy with equal
		/// values returns -1.
		/// </summary>
		public int IndexOf(BAPIESUH value) {
			return List.IndexOf(value);
		}

		public bool Contains(BAPIESUH value) {
			return List.Contains(value);
		}

		public void Remove(BAPIESUH value) {
			List.Remove(value);
		}

		public void CopyTo(BAPIESUH[] array, int index) {
			List.CopyTo(array, index);
		}
	}
}
