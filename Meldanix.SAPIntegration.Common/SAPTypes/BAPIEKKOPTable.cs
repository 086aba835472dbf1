using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	/// <summary>
	/// This class was created based on the SAP data type of the same name.
	/// The purpose is to provide strong type support when making a call to 
	/// an SAP function module.  The attribute "BAPIInformationAttribute" is 
	/// used to correctly identify this class with the correct SAP data 
	/// type.
	/// </summary>
	[Serializable]
	[BAPIInformationAttribute( ABAPName = "BAPIEKKOP" )]
	public class BAPIEKKOPTable : CollectionBase, ISAPType
	{
		#region ISAPType Members

		/// <summary>
		/// Tells the call mapping which row type this table holds; it must stay in step with the
		/// ABAPName on the class and with CreateNewRow.
		/// </summary>
		public Type GetElementType()
		{
			return typeof( BAPIEKKOP );
		}

		/// <summary>
		/// Returns a fresh, empty row each time so rows filled from a result never share state.
		/// </summary>
		public object CreateNewRow()
		{
			return new BAPIEKKOP();
		}

		#endregion

		#region Indexer
		public BAPIEKKOP this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if something other than a BAPIEKKOP was
				// placed in the list through the untyped IList.
				return ( BAPIEKKOP )List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

		#region Collection Methods
		/// <summary>
		/// Returns the index of the new row; null and duplicate references are accepted without
		/// checks.
		/// </summary>
		public int Add( BAPIEKKOP value )
		{
			return List.Add( value );
		}

		public void Insert( int index, BAPIEKKOP value )
		{
			List.Insert( index, value );
		}

		public int IndexOf( BAPIEKKOP value )
		{
			return List.IndexOf( value );
		}

		public bool Contains( BAPIEKKOP value )
		{
			return List.Contains( value );
		}

		/// <summary>
		/// Removes only the first matching reference, and reference equality applies because the
		/// row class does not override Equals.
		/// </summary>
		public void Remove( BAPIEKKOP value )
		{
			List.Remove( value );
		}

		public void CopyTo( BAPIEKKOP[] array, int index )
		{
			List.CopyTo( array, index );
		}
		#endregion
	}
}
