/*
 * Creates DottedAddress objects for a class and an address string, bound either to a session or to
 * a data source name. Each one carries the provider access object this factory was built with. The
 * factory keeps no cache and does not derive from the provider base.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class DottedAddressProvider : IDottedAddressProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IProviderAccess _providerAccess;

		public DottedAddressProvider(
			IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, IProviderAccess providerAccess)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");

			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_providerAccess = providerAccess;
		}

		#region IDottedAddressProvider Members

		public IDottedAddress CreateDottedAddress(ISession session, IClass wvClass, string dottedAddress)
		{
			// Each call builds a new instance; nothing is reused between calls.
			return new DottedAddress(session, wvClass, dottedAddress, _providerAccess);
		}

		public IDottedAddress CreateDottedAddress(string dataSourceName, IClass wvClass, string dottedAddress)
		{
			return new DottedAddress(dataSourceName, wvClass, dottedAddress, _providerAccess);
		}

		#endregion
	}
}
