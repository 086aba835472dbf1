namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// The data contract type that used internally in the sever to carry license information
	/// </summary>
	public class ApplicationInitData : DataContractBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationInitData"/> class.
		/// </summary>
		public ApplicationInitData()
			: base()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether license was acquired.
		/// </summary>
		/// <value>
		///   <c>true</c> if license acquired; otherwise, <c>false</c>.
		/// </value>
		public bool LicenseAcquired { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether max licenses were reached.
		/// </summary>
		/// <value>
		///   <c>true</c> if licenses were reached; otherwise, <c>false</c>.
		/// </value>
		public bool MaxLicensesReached { get; set; }

		/// <summary>
		/// Gets or sets the error message
		/// </summary>
		public string ErrorMessage { get; set; }
	}
}
