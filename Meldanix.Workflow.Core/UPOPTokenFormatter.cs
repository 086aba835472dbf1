using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This class serves as a generic mechanism that can express UPOP tokens as links or string names
    /// that can be injected into other string constructs. The UPOP token is passed into the constructor
    /// to produce a link (URI) based on the context passed with it.
    /// </summary>
    public class UPOPTokenFormatter
    {
        private UPOPTokenFormatterContext _context;

        public UPOPTokenFormatter(string token, UPOPTokenFormatterContext context)
        {
            // The token is parsed before the context is attached, so TokenType and Mode are set by
            // the time the context can read them.
            Guard.VerifyArgumentNotNull(token, "token", null);
            Guard.VerifyArgumentNotNull(context, "context", null);
            Initialize(token);
            SetContext(context);
        }

        #region Properties

        public UPopTokenType TokenType { get; private set; }

        public UPopTokenMode Mode { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method creates a UPOP formatted link based on the compound class constructed by the UPOPTokenFormatterContext objects passed in the constructor.
        /// </summary>
        /// <returns>string: a UPOP formatted link or empty string if the link could not be constructed.</returns>
        public string GetUri()
        {
            string linkURI = string.Empty;

            switch (TokenType)
            {
                case UPopTokenType.Workflow:
                    // Cast returns null when the context cannot serve this token type; that is
                    // treated as "no link" and the empty string is returned.
                    var workflowContext = _context.Cast<WorkflowUPOPTokenFormatterContext>();
                    if (workflowContext != null)
                    {
                        linkURI = workflowContext.GetUri();
                    }
                    break;
                case UPopTokenType.Workview:
                    var workviewContext = _context.Cast<WorkviewUPOPTokenFormatterContext>();
                    if (workviewContext != null)
                    {
                        linkURI = workviewContext.GetUri();
                    }
                    break;
            }
            return linkURI;
        }

        /// <summary>
        /// This method creates a UPOP formatted name for the link based on the compound class constructed by the UPOPTokenFormatterContext objects passed in the constructor.
        /// </summary>
        /// <returns>string: a UPOP formatted name or empty string if the link was not constructed.</returns>
        public string GetLinkName()
        {
            string linkText = string.Empty;

            switch (TokenType)
            {
                case UPopTokenType.Workflow:
                    var workflowContext = _context.Cast<WorkflowUPOPTokenFormatterContext>();
                    if (workflowContext != null)
                    {
                        linkText = workflowContext.GetLinkName();
                    }
                    break;
                case UPopTokenType.Workview:
                    var workviewContext = _context.Cast<WorkviewUPOPTokenFormatterContext>();
                    if (workviewContext != null)
                    {
                        linkText = workviewContext.GetLinkName();
                    }
                    break;
            }

            return linkText;
        }

        #endregion

        #region Private Methods

        private void Initialize(string token)
        {
            Guard.VerifyArgumentNotNull(token, "token", null);

            // Skips a six-character prefix and the last character, then splits the rest into
            // ';'-separated "name:value" pairs. The length comes from the trimmed token; a token
            // shorter than seven characters after trimming throws.
            string trimmedToken = token.Trim();
            string[] args = trimmedToken.Substring(6, trimmedToken.Length - 7).Split(new char[] { ';' });
            foreach (string argumentPair in args)
            {
                string[] argPair = argumentPair.Split(new char[] { ':' });
                // Pairs without exactly one ':' are ignored, as are names other than T and M; a
                // missing T or M leaves the enum at its default.
                if (argPair.Length == 2)
                {
                    string argName = argPair[0].Trim();
                    string argValue = argPair[1].Trim();
                    // The match is case sensitive: "t" is not read as the type.
                    if (string.Compare(argName, "T", false) == 0)
                    {
                        // A non-numeric value throws FormatException; any integer is accepted even
                        // if no enum member matches.
                        TokenType = (UPopTokenType)Convert.ToInt32(argValue);
                    }
                    else if (string.Compare(argName, "M", false) == 0)
                    {
                        Mode = (UPopTokenMode)Convert.ToInt32(argValue);
                    }
                }
            }
        }

        private void SetContext(UPOPTokenFormatterContext context)
        {
            Guard.VerifyArgumentNotNull(context, "context", null);

            _context = context;
            // Links the context back to this formatter; the context cannot resolve anything until
            // this runs.
            _context.Formatter = this;
            
        }

        #endregion
    }
}
