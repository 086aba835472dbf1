/*
 * Names the values a certificate keyword can take, including a custom one.
 */
namespace Meldanix.Core.TestsAndSurveys
{
    public enum CertificateKeywordValue
    {
        None,
        TestID,
        TestName,
        AssociatedDocID,
        UserID,
        UserName,
        Score,
        Result,
        Custom
    }
}
