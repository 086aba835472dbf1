namespace Meldanix.Deployment.Client.Registration
{
    using System;

    /// <summary>
    /// Use this class to set a desktop application's registration guid on an assembly.
    /// This should ensure the registration guid stays independent from development efforts.
    /// For an example, please see the Desktop project's AssemblyInfo.cs
    /// </summary>
    public class RegistrationAttribute
        : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationAttribute"/> class.
        /// </summary>
        /// <param name="guid">Application's GUID.</param>
        public RegistrationAttribute(string guid)
        {
            // new Guid(string) throws FormatException on text it cannot parse, so a malformed
            // value fails only when the attribute is built through reflection at run time, not
            // when the code is compiled.
            this.ID = new Guid(guid);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationAttribute"/> class.
        /// </summary>
        /// <param name="guid">Application's GUID.</param>
        public RegistrationAttribute(Guid guid)
        {
            // Guid is not a valid attribute argument type, so this overload cannot be used in
            // [Registration(...)] syntax and only serves code that constructs the attribute
            // directly.
            this.ID = guid;
        }

        /// <summary>
        /// Gets the applications GUID.
        /// </summary>
        public Guid ID { get; private set; }
    }

    /// <summary>
    /// Class RegistrationId.
    /// </summary>
    public class RegistrationId
    {
        /// <summary>
        /// The unity client
        /// </summary>
        public const string UnityClient = "D271589A-6A84-4af0-B55E-986606229270";

        /// <summary>
        /// The excel2003
        /// </summary>
        public const string Excel2003 = "4D2398B7-0290-43BB-B3A7-09D8C86755F8";

        /// <summary>
        /// The excel2007
        /// </summary>
        public const string Excel2007 = "44EE9182-4D6E-4B3E-A953-4806C29E2552";

        /// <summary>
        /// The excel2010
        /// </summary>
        public const string Excel2010 = "20D676AB-B9DC-40A2-A795-FE418EEE51D5";

        /// <summary>
        /// The excel2013
        /// </summary>
        public const string Excel2013 = "A8AA3C63-F6FF-4410-B9A0-7AA243345E83";

        /// <summary>
        /// Like the other ids, this is a string constant rather than a Guid so it can be passed as
        /// an attribute argument.
        /// </summary>
        public const string Excel2016 = "1E399E19-2C3A-47FF-B646-0B229F05AF41";

        public const string Excel2019 = "EA19B744-4B6C-499B-AAB4-D5A33C378DAA";

        /// <summary>
        /// The power point2007
        /// </summary>
        public const string PowerPoint2007 = "9032F72C-9BA4-4CFE-95B3-DEB5FC5B841D";

        /// <summary>
        /// The power point2010
        /// </summary>
        public const string PowerPoint2010 = "1856555D-2330-43B2-BF71-585CEF937B3D";

        /// <summary>
        /// The power point2013
        /// </summary>
        public const string PowerPoint2013 = "5F909081-6E47-4E74-95FD-6DAC767A9D74";

        public const string PowerPoint2016 = "205DCB2D-3097-492E-B125-8EE69E8C4E8A";

        public const string PowerPoint2019 = "8A062170-B568-4202-A490-C9D4F224DCF7";

        /// <summary>
        /// The word2003
        /// </summary>
        public const string Word2003 = "5E016A3A-CBAE-4869-AC54-85BC2A0F8478";

        /// <summary>
        /// The word2007
        /// </summary>
        public const string Word2007 = "5BB4CD72-AAF4-4B48-8A50-A6C6F65448AF";

        /// <summary>
        /// The word2010
        /// </summary>
        public const string Word2010 = "90628661-9604-4380-8A71-BCB6506398D2";

        /// <summary>
        /// The word2013
        /// </summary>
        public const string Word2013 = "CA304DDC-62CA-42B6-8217-D48C8E41DCC3";

        /// <summary>
        /// The visio2010
        /// </summary>
        public const string Visio2010 = "08C3ECE8-7584-480E-8CF9-C24132E769C4";

        /// <summary>
        /// This id is lowercase; new Guid accepts either case, but string comparisons such as the
        /// switch in GetName are case-sensitive.
        /// </summary>
        public const string Word2016 = "b742b632-ca10-4e00-a9a9-21c5775c2f28";

        public const string Word2019 = "1A820DED-9808-4B2D-81DB-245639DC21B3";

        /// <summary>
        /// Gets the registration ids.
        /// </summary>
        /// <value>The registration ids.</value>
        public static System.Collections.Generic.IEnumerable<string> RegistrationIds
        {
            // This is an iterator, so each enumeration restarts and yields the ids in the order
            // listed.
            get
            {
                yield return UnityClient;
                yield return Excel2003;
                yield return Excel2007;
                yield return Excel2010;
                yield return Excel2013;
                yield return Excel2016;
                yield return Excel2019;
                yield return PowerPoint2007;
                yield return PowerPoint2010;
                yield return PowerPoint2013;
                yield return PowerPoint2016;
                yield return PowerPoint2019;
                yield return Word2003;
                yield return Word2007;
                yield return Word2010;
                yield return Word2013;
                yield return Visio2010;
                yield return Word2016;
                yield return Word2019;
            }
        }

        /// <summary>
        /// Gets name for the specified registration ID.
        /// </summary>
        /// <param name="registrationId">The registration id.</param>
        /// <returns>The registration name.</returns>
        public static string GetName(string registrationId)
        {
            // A switch on string is an exact, case-sensitive match, so an id that differs only in
            // casing or has braces falls through to default.
            switch (registrationId)
            {
                case UnityClient:
                    return "Unity Client";
                case Excel2003:
                    return "Excel Office Add-in 2003";
                case Excel2007:
                    return "Excel Office Business Application 2007";
                case Excel2010:
                    return "Excel Office Business Application 2010";
                case PowerPoint2007:
                    return "PowerPoint Office Business Application 2007";
                case PowerPoint2010:
                    return "PowerPoint Office Business Application 2010";
                case Word2003:
                    return "Word Office Add-in 2003";
                case Word2007:
                    return "Word Office Business Application 2007";
                case Word2010:
                    return "Word Office Business Application 2010";
                case Visio2010:
                    return "Visio Office Business Application 2010";
                default:
                    break;
            }

            // Returned for null and for every id without a case above.
            return string.Empty;
        }
    }
}
