/*
 * Parses a document ID written as "facility.docid" and keeps it only when the number exceeds 100
 * and the facility matches the current one. The input is split at its last dot, and the part
 * before it is the facility. An input without a facility is accepted when no facility is
 * configured. Invalid input throws InvalidDataException, so a constructed instance always holds a
 * valid ID.
 */
using Meldanix.Common;
using System;
using System.IO;

namespace Meldanix.Epic.OEMO
{
    public class PrefixedDocumentIDValidator
    {
        public string FacilityID { get; }
        public long DocumentID { get; }
        public PrefixedDocumentIDValidator(IFacilityHelper facilityHelper, string prefixedDocID)
        {
            Guard.VerifyArgumentNotNull(facilityHelper, "facilityHelper");
            Guard.VerifyArgumentNotNull(prefixedDocID, "prefixedDocID");
            long docid;
            string parsedFacilityID;
            parse(prefixedDocID, out docid, out parsedFacilityID);

            // noFacility is true only when neither the helper nor the input has a facility. For
            // example, "500" with no configured facility skips the IsCurrentFacility call, while
            // "ABC.500" calls it with "ABC".
            bool noFacility = string.IsNullOrWhiteSpace(facilityHelper.FacilityID) && parsedFacilityID.Length == 0;
            if (!noFacility && !facilityHelper.IsCurrentFacility(parsedFacilityID))
            {
                throw new InvalidDataException(
                    string.Format(
                        "Invalid facilityID:({0}). Expected Value ({1}).",
                        parsedFacilityID,
                        facilityHelper.FacilityID));
            }
            FacilityID = parsedFacilityID;
            DocumentID = docid;
        }

        private void parse(string prefixedDocID, out long documentID, out string facilityID)
        {
            // This also rejects empty and whitespace-only input, which the constructor's null
            // check lets through.
            Guard.StringIsNotNullOrWhitespace(prefixedDocID, "prefixedDocID");
            string docID = prefixedDocID;
            documentID = 0;
            facilityID = string.Empty;
            // Splitting at the last dot lets the facility contain dots. For example, "A.B.500"
            // gives facility "A.B" and ID 500.
            int index = prefixedDocID.LastIndexOf('.');
            if (index > -1)
            {
                facilityID = prefixedDocID.Substring(0, index);
                docID = prefixedDocID.Substring(index + 1);
            }
            long numericID;
            // The rules work out as follows: "101" passes, "100" and "-5" fail the range check,
            // and "A.x" fails to parse. In each failing case this throws.
            if (!long.TryParse(docID, out numericID) || numericID <= 100)
            {
                facilityID = String.Empty;
                throw new InvalidDataException(
                    string.Format(
                        "Invalid docid:({0}). Value must be a number greater than 100.",
                        docID));
            }
            documentID = numericID;
        }
    }
}
