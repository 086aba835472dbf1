/*
 * Holds a fixed set of GUID strings as public constants, lists them through the RegistrationIds
 * iterator in the order they are declared, and maps some of them to display names in GetName. The
 * constants serve both roles at once: the iterator yields them and GetName uses them as switch
 * case labels, so a value changed in one place changes in both.
 */
using System.Collections.Generic;

namespace Meldanix.Deployment.Client.Registration
{
    public class RegistrationId
    {
        /// <summary>
        /// Each value is GUID text; Guid's string constructor accepts it in either letter case, but
        /// string comparisons such as GetName's switch do not fold case.
        /// </summary>
        public const string UnityClient = "D271589A-6A84-4af0-B55E-986606229270";
        public const string Excel2003 = "4D2398B7-0290-43BB-B3A7-09D8C86755F8";
        public const string Excel2007 = "44EE9182-4D6E-4B3E-A953-4806C29E2552";
        public const string Excel2010 = "20D676AB-B9DC-40A2-A795-FE418EEE51D5";
        public const string Excel2013 = "A8AA3C63-F6FF-4410-B9A0-7AA243345E83";
        public const string Excel2016 = "1E399E19-2C3A-47FF-B646-0B229F05AF41";
        public const string Excel2019 = "EA19B744-4B6C-499B-AAB4-D5A33C378DAA";
        public const string PowerPoint2007 = "9032F72C-9BA4-4CFE-95B3-DEB5FC5B841D";
        public const string PowerPoint2010 = "1856555D-2330-43B2-BF71-585CEF937B3D";
        public const string PowerPoint2013 = "5F909081-6E47-4E74-95FD-6DAC767A9D74";
        public const string PowerPoint2016 = "205DCB2D-3097-492E-B125-8EE69E8C4E8A";
        public const string PowerPoint2019 = "8A062170-B568-4202-A490-C9D4F224DCF7";
        public const string Word2003 = "5E016A3A-CBAE-4869-AC54-85BC2A0F8478";
        public const string Word2007 = "5BB4CD72-AAF4-4B48-8A50-A6C6F65448AF";
        public const string Word2010 = "90628661-9604-4380-8A71-BCB6506398D2";
        public const string Word2013 = "CA304DDC-62CA-42B6-8217-D48C8E41DCC3";
        public const string Visio2010 = "08C3ECE8-7584-480E-8CF9-C24132E769C4";
        /// <summary>
        /// This one is in lower case, so ordinal equality with an upper-cased copy of itself gives
        /// false.
        /// </summary>
        public const string Word2016 = "b742b632-ca10-4e00-a9a9-21c5775c2f28";
        public const string Word2019 = "1A820DED-9808-4B2D-81DB-245639DC21B3";

        /// <summary>
        /// Defines known product guids
        /// These can be used to lookup installations with Meldanix.Deployment.Client.Registration.RegistrationService.GetRegisteredPath
        /// </summary>
        public static IEnumerable<string> RegistrationIds
        {
            // Nothing here runs until a caller enumerates; each new enumeration starts again at
            // UnityClient and yields all 19 constants, ending with Word2019.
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
        /// Only ten constants have a case; null, unknown text and any constant without a case fall
        /// through to the default.
        /// </summary>
        public static string GetName(string registrationId)
        {
            // The match is ordinal and case-sensitive, comparing the whole string with each
            // constant.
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
                // For example, GetName(Excel2013) or
                // GetName("d271589a-6a84-4af0-b55e-986606229270") returns an empty string, since
                // no case label matches.
                default:
                    return string.Empty;
            }
        }
    }
}
