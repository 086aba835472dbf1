namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A person's name read from an EOB (patient or insured): the full name as captured and its parsed parts.
    /// </summary>
    public class EOBName
    {
        public string ParsedFullName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string Suffix { get; set; }
    }
}
