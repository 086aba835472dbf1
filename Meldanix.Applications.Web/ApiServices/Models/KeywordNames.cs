/*
 * Pairs a numeric id with a name in two settable properties.
 */
namespace Meldanix.Applications.Web.ApiServices.Models
{
    public class KeywordNames
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
