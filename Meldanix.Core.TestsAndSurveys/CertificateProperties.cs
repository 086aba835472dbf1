/*
 * Bundles session, user, test, document, pass flag, score and date into one mutable struct.
 */
using System;

namespace Meldanix.Core.TestsAndSurveys
{
    public struct CertificateProperties
    {
        public Session session;
        public long UserID;
        public long TestID;
        public long DocumentID;
        public bool Passed;
        public long Score;
        public DateTime TestDate;
    }
}
