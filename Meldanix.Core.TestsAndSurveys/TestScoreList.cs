using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
	/// <summary>
	/// An ordered collection of test scores.
	/// </summary>
	public class TestScoreList : DataObjectList<TestScore>
	{
		#region Constructor

		public TestScoreList()
			: base()
		{ }

		/// <summary>
		/// Creates a new instance of TestScoreList and adds the specified TestScore objects to the list.
		/// </summary>
		public TestScoreList(IEnumerable<TestScore> range)
		{
			// Keeps the order of the given sequence, which is what makes this list ordered.
			AddRange(range);
		}
		#endregion
	}
}
