/*
 * Builds the document ID string used across facilities. It prefixes the numeric document ID with
 * the configured facility ID and a dot when one is set, and rejects IDs of 100 or less.
 */
using Meldanix.Common;
using System;

namespace Meldanix.Epic.OEMO
{
    public class PrefixedDocumentIDCreator
    {
        public string PrefixedDocID { get; }

        public PrefixedDocumentIDCreator(IFacilityHelper facilityHelper, long docID)
        {
            Guard.VerifyArgumentNotNull(facilityHelper, nameof(facilityHelper));
            // For example, facility "F2" with docID 1234 gives "F2.1234", a blank facility ID
            // gives "1234", and docID 100 throws ArgumentException.
            if (docID <= 100) // System DocIDs are 1-100 reserved for system use 
            {
                PrefixedDocID = string.Empty;
                throw new ArgumentException($"Invalid docid:({docID.ToString()}). Value must be a number greater than 100.");
            }

            PrefixedDocID = StringUtils.IsNullOrWhitespace(facilityHelper.FacilityID) ? docID.ToString() :
                facilityHelper.FacilityID + "." + docID.ToString();
        }
    }
}
