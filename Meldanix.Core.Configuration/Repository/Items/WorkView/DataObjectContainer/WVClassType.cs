namespace Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer
{
	/// <summary>
	/// The enumeration for the different Workview Object class types.
	/// </summary>
	public enum WVClassType
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// Extension class.
		/// </summary>
		ExtensionClass = 1,
		/// <summary>
		/// The base extension class.
		/// </summary>
		BaseExtensionClass = 2,
		/// <summary>
		/// Linked server external class.
		/// </summary>
		LinkedServerExternalClass = 3,
		/// <summary>
		/// An Association class.
		/// </summary>
		AssociationClass = 4,
		/// <summary>
		/// Standard class type.
		/// </summary>
		StandardClass = 5,
		/// <summary>
		/// ODBC External class.
		/// </summary>
		ODBCExternalClass = 6,
		/// <summary>
		/// Unity Script filled external.
		/// </summary>
		UnityScriptFilledExternal = 7,
		/// <summary>
		/// WCF External class.
		/// </summary>
		WCFExternalClass = 8,
		/// <summary>
		/// LOB Broker External Class.
		/// </summary>
		LOBBrokerExternalClass = 9
	}
}
