/*
 * Holds three string fields, each null until set.
 */
namespace Meldanix.Applications.Web
{
    public struct SmartOnFhirInfo
    {
        public string id;

        public string iss;

        public string launch;
    }
}
