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
	[BAPIInformationAttribute( ABAPName = "BAPIEKKOTX" )]
	public class BAPIEKKOTXTable : CollectionBase, ISAPType
	{
		#region ISAPType Members

		/// <summary>
		/// Row type used by the call mapping; it must match the ABAPName on the class and the
		/// object built by CreateNewRow.
		/// </summary>
		public Type GetElementType()
		{
			return typeof( BAPIEKKOTX );
		}

		/// <summary>
		/// Returns a new, empty row on every call so that filled rows never share an instance.
		/// </summary>
		public object CreateNewRow()
		{
			return new BAPIEKKOTX();
		}

		#endregion

		#region Indexer
		public BAPIEKKOTX this[int index]
		{
			get
			{
				// The cast fails with InvalidCastException if a foreign object was added through
				// the base class's untyped list.
				return ( BAPIEKKOTX )List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

		#region Collection Methods
		/// <summary>
		/// Returns the index at which the row was stored; nulls and repeated references are not
		/// rejected.
		/// </summary>
		public int Add( BAPIEKKOTX value )
		{
			return List.Add( value );
		}

		public void Insert( int index, BAPIEKKOTX value )
		{
			List.Insert( index, value );
		}

		public int IndexOf( BAPIEKKOTX value )
		{
			return List.IndexOf( value );
		}

		public bool Contains( BAPIEKKOTX value )
		{
			return List.Contains( value );
		}

		/// <summary>
		/// Removal matches by reference, since the row type does not override Equals, and only the
		/// first match goes.
		/// </summary>
		public void Remove( BAPIEKKOTX value )
		{
			List.Remove( value );
		}

		public void CopyTo( BAPIEKKOTX[] array, int index )
		{
			List.CopyTo( array, index );
		}
		#endregion
	}
}
