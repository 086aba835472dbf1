using System;

namespace Meldanix.Core.TestsAndSurveys
{
    /// <summary>
    /// There is no zero member and no 0x01 member. Example: 0x02 | 0x04 = 6 means a certificate is
    /// generated only on a pass, and 0x1E sets all four options.
    /// </summary>
    [Flags]
    /// <summary>
    /// Description of the possible values for the testflags column in the Test table
    /// </summary>
    public enum TestFlags
    {
        /// <summary>
        /// Determines if the certificate should be generated when the test is completed
        /// </summary>
        GenerateCertificate = 0x02,
        /// <summary>
        /// When <seealso cref="GenerateCertificate"/>, determines whether the certificate should be generated
        /// only on a pass of the test or not
        /// </summary>
        GenerateCertificateOnlyOnPass = 0x04,
        /// <summary>
        /// Defined whether the user must answer all questions on the test or do not require all questions to be answered
        /// </summary>
        RequireAllAnswers = 0x08,
        /// <summary>
        /// Determines whether the test can be taken in practice mode
        /// </summary>
        AllowPractice = 0x10,
        Certificate = 1,
        StoreOnlyPassing = 32,
    }
}
