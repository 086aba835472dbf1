/*
 * Holds one search condition: a key name, the value to match, an operator and a connector. Only
 * code in this assembly can create one, and its values cannot be changed from outside the class.
 */
using Meldanix.WorkView.UniversalDocument;

namespace Meldanix.WorkView.Core.UniversalDocument
{
    public class UniversalDocumentQueryConstraint
    {

        internal UniversalDocumentQueryConstraint(string keyName, string matchValue, wvOperator op, wvConnector connector)
        {
            KeyName = keyName;
            MatchValue = matchValue;
            Operator = op;
            Connector = connector;

        }
        public string KeyName { get; private set; }
        public string MatchValue { get; private set; }
        public wvOperator Operator { get; private set; }
        public wvConnector Connector { get; private set; }
    }
}
