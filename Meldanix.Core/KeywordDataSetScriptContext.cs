using System.Runtime.InteropServices;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>Defines the context for a keyword external dataset script to run in.</summary>
    [Guid("3962C4D1-0FB4-423f-9002-CCD482579F1E")]
    [ProgId("KeywordDataSetResultsExternalScript")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class KeywordDataSetScriptContext
    {
        private KeywordType _keytype;
        private Session _session;

        /// <summary>
        /// Creates a new <see cref="KeywordDataSetScriptContext"/> with the specified keywordtype
        /// and session
        /// </summary>
        /// <param name="keytype">The <see cref="KeywordType"/> this context is for</param>
        /// <param name="session">The <see cref="Session"/> this context is for</param>
        public KeywordDataSetScriptContext(KeywordType keytype, Session session)
        {
            _keytype = keytype;
            _session = session;
        }

        /// <summary>Gets the id of the keyword type this context is for</summary>
        public int KeywordTypeID
        {
            get
            {
                return (int)_keytype.ID;
            }
        }

        /// <summary>Gets the name of the keyword type this context is for</summary>
        public string KeywordTypeName
        {
            get
            {
                return _keytype.NameLocalized;
            }
        }

        /// <summary>Gets the name of the user this context is for</summary>
        public string UserName
        {
            get
            {
                return _session.User.Name;
            }
        }
    }
}
