using Meldanix.Common;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using System.Linq;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class EncryptedAlphanumericDataAccess : DataAccessBase<rmencryptedalpha>, IEncryptedAlphanumericDataAccess
    {
        #region Private Variables and Properties

        private readonly IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// The Value placeholder is filled with the memo id at execution, and all columns are
        /// selected because the source attribute id is required for decryption.
        /// </summary>
        private IQuery _encryptedAlphanumericQuery = Select.Columns(rmencryptedalpha.Columns.All)
                                                           .From<rmencryptedalpha>()
                                                           .Where.Column(rmencryptedalpha.Columns.MEMOID).Equals.Value
                                                           .EndQuery;


		#endregion

		#region Constructor
		public EncryptedAlphanumericDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess) : base(dbCommandDataAccess)
		{
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

			_dataObjectHelper = dataObjectHelper;
		}
		#endregion

		#region IEncryptedAlphanumericDataAccess Members

		/// <summary>
		/// Given a valid memo id this will return an object that can be used to within the Job triggering the encrypted alphanumeric
		/// </summary>
		/// <param name="dataSourceName">Database Name for returned info</param>
		/// <param name="encryptedAlphanumericID">Memo ID of encryptedAlphanumeric to return</param>
		/// <returns>Encrypted Alphanumeric information of specified memo id</returns>
		public IEncryptedAlphanumeric GetEncryptedAlphanumericByID(string dataSourceName, long encryptedAlphanumericID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// Only the first row is used; an unknown memo id gives null and does no decryption.
			var objectMulti = GetNewDatabaseContext(dataSourceName).Execute(_encryptedAlphanumericQuery, encryptedAlphanumericID).FirstOrDefault();

			if (objectMulti == null)
			{
				return null;
			}

            var dataObject = objectMulti.GetDataObject<rmencryptedalpha>();
			// Decryption takes the data source name and the source attribute id together with the
			// stored memo text.
			var decryptedValue = _dataObjectHelper.ServiceAccess.AttributeEncryptionService.DecryptAttributeValue(dataSourceName, dataObject.sourceattrid, dataObject.memo);
			// The decrypted text overwrites memo on the returned object, so the result carries
			// plain text and the encrypted form is not kept on it.
			dataObject.memo = decryptedValue;

			return new EncryptedAlphanumeric(dataSourceName, dataObject);
		}

		#endregion
	}
}
