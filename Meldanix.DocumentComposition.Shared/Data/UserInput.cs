/*
 * Wraps a stored user-input record and exposes its columns as properties that read and write
 * straight through to it. ToElement turns the input into an element named "UserInput" for sending
 * on.
 */
using Meldanix.Types;
using FenteLor;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents data that was collected by the User's input
    /// </summary>
    public class UserInput
    {
        // the data that we are representing
        internal readonly dcuserinput _dcuserinput;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserInput(dcuserinput dcuserinput)
        {
            _dcuserinput = dcuserinput;
        }

        public UserInput() : this(new dcuserinput()) { }

        #region Public SO resources

        public long ID
        {
            get { return _dcuserinput.dcuserinputnum; }
            set { _dcuserinput.dcuserinputnum = value; }
        }

        public long TemplateID
        {
            get { return _dcuserinput.dctemplatenum; }
            set { _dcuserinput.dctemplatenum = value; }
        }

        public string Name
        {
            get { return _dcuserinput.inputname; }
            set { _dcuserinput.inputname = value; }
        }

        public long DocID
        {
            get { return _dcuserinput.itemnum; }
            set { _dcuserinput.itemnum = value; }
        }

        public string Prompt
        {
            get { return _dcuserinput.prompttext; }
            set { _dcuserinput.prompttext = value; }
        }

        /// <summary>
        /// Stored as a long; a stored number with no matching member still casts, and its ToString
        /// then gives the digits.
        /// </summary>
        public InputType InputType
        {
            get { return (InputType)_dcuserinput.userinputtype; }
            set { _dcuserinput.userinputtype = (long)value; }
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same wrapped record, and setting a
        /// property on either object changes both.
        /// </summary>
        public UserInput Clone()
        {
            return this.MemberwiseClone() as UserInput;
        }
        #endregion // Public SO resources

        #region Public Methods

        /// <summary>
        /// The type is written by member name, for example "Prompt", and DocID is written under the
        /// key "formId".
        /// </summary>
        public Element ToElement()
        {
            return new Element("UserInput", new PropertyBag
            {
                ["id"] = this.ID,
                ["name"] = this.Name,
                ["type"] = this.InputType.ToString(),
                ["prompt"] = this.Prompt,
                ["formId"] = this.DocID
            });
        }

        #endregion // Public Methods
    }
}
