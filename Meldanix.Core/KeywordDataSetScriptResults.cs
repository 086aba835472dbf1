using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    /// <summary>
    /// Defines the results object for keyword dataset scripts.
    /// </summary>
    [Guid("BC91CA16-91E5-4ce5-9A17-16225F4BDAE8")]
    [ProgId("KeywordDataSetResultsExternalScript")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class KeywordDataSetScriptResults
    {
        private KeywordDataSetResultsExternalScript _results;

        /// <summary>Creates a new <see cref="KeywordDataSetScriptResults"/></summary>
        public KeywordDataSetScriptResults()
        {
        }

        internal KeywordDataSetScriptResults(KeywordDataSetResultsExternalScript results)
        {
            _results = results;
        }

        /// <summary>Add a value into the dataset</summary>
        /// <param name="keyTypeName">
        /// The name of the column being adding data to, must be 'keyvaluechar'
        /// </param>
        /// <param name="value">The value of the data being added</param>
        public void AddData(string keyTypeName, string value)
        {
            _results.AddData(keyTypeName, value);
        }

        /// <summary>Start a new row to add values to</summary>
        public void BeginRow()
        {
        }

        /// <summary>End the row to add values to</summary>
        public void EndRow()
        {
        }
    }
}
