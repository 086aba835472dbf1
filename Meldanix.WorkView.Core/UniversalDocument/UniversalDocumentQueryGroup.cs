/*
 * Holds the constraints that apply to one document type in a search, along with that type's ID,
 * name and connector. The ID-based constructor leaves DocumentType null, while the IDocumentType
 * constructor copies the ID and name from it. Constraints is the live list that
 * UniversalDocumentQuery.AddConstraint appends to.
 */
using Meldanix;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.UniversalDocument
{
    public class UniversalDocumentQueryGroup
    {
        List<UniversalDocumentQueryConstraint> _constraints = new List<UniversalDocumentQueryConstraint>();

        internal UniversalDocumentQueryGroup(long docTypeID, string name, wvConnector connector)
        {
            Name = name;
            Connector = connector;
            DocTypeID = docTypeID;
        }

        internal UniversalDocumentQueryGroup(IDocumentType docType, wvConnector connector)
        {
            DocTypeID = docType.ID;
            DocumentType = docType;
            Name = docType.Name;
            Connector = connector;
        }

        public long DocTypeID { get; private set; }
        public string Name { get; private set; }

        public wvConnector Connector { get; private set; }

        public IDocumentType DocumentType { get; private set; }
        public List<UniversalDocumentQueryConstraint> Constraints { get => _constraints;  }
    }

}
