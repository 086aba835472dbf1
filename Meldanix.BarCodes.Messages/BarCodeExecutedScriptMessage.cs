/*
 * Wraps free-form text produced by a barcode script. That stored string is the only serialized
 * member, and Text returns it verbatim.
 */
using System.Runtime.Serialization;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeExecutedScriptMessage : UserVisibleMessage
    {
        public BarCodeExecutedScriptMessage(string scriptMessage)
        {
            RContract.RequiresNotNull(scriptMessage, nameof(scriptMessage));
            ScriptMessage = scriptMessage;
        }

        #region Accessors

        [DataMember(IsRequired = true)]
        public string ScriptMessage { get; private set; }

        #endregion

        #region UserVisibleMessage Implementation

        /// <summary>
        /// No resource lookup or formatting happens here, so the user sees exactly the string
        /// passed to the constructor.
        /// </summary>
        public override string Text
        {
            get { return ScriptMessage; }
        }

        #endregion
    }
}
