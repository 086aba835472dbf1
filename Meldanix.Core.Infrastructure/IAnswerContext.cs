using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Provides access to the tsanswers table, which stores answers to a search used in Web Access.
	/// </summary>
	public interface IAnswerContext
	{
		/// <summary>
		/// Saves an answer in the table
		/// </summary>
		/// <returns>True if successful</returns>
		bool SaveAnswer(tsanswers answer);

        /// <summary>
        /// Updates an answer in the table
        /// </summary>
        /// <returns>UnitsModified if successful</returns>
        long UpdateAnswer(tsanswers answer);
	}
}
