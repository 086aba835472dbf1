using System.Xml.XPath;


using Meldanix.Data.Legacy;

namespace Meldanix.Core.Security
{
	/// <summary>
	/// Strongly-typed list of IdPToken. This class cannot be inherited.
	/// </summary>
	/// <remarks>
	/// This list is commonly returned by Get methods of Business Objects.
	/// </remarks>
	public sealed class IdPTokenList : DataObjectList<IdPToken>
	{
        /// <summary>
        /// An empty list that the data layer fills.
        /// </summary>
        public IdPTokenList()
            : base( )
        { }
	}
}
