/*
 * Declares three status values for reporting how a result ended.
 */
namespace Meldanix.SAPIntegration.BIC
{
	public enum IDocResultStatus
	{
		/// <summary>
		/// Listed first, so it is zero and the default value.
		/// </summary>
		Incomplete,
		Complete,
		Error
	}
}
