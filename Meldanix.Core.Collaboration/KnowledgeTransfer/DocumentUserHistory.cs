using System;

using Meldanix.Data;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// History copy of a reading assignment, using the same flag bit values as
    /// DocumentUserAssociation.
    /// </summary>
    public class DocumentUserHistory : CoreDataObjectContainerSessionBased<FenteLor.rgdocxuserhist>
    {
        // Flags can be added as long as they are separated by factors of two.
        internal enum FlagType
        {
            Viewed = 1,                 // Viewed by the user.  This was completed.
            PartiallyViewed = 2,        // User has viewed some of the docment pages, but not all of them.  Cannot Mark as complete
            Important = 4,              // User has marked this as important
            Authentication = 8,         // This document requires viewing credentials in order to complete.
            ViewAllPages = 16,        // If viewing credentials are required, then the bottom of the document must be reached to complete the item.
            HideOldRevisions = 32,  // when revision d is available and user reads revision d-1, do not mark revision d as unread
            AllowRejection = 256,       // This document can be rejected.
            Rejected = 512,              // This document has been rejected
        }

        // Flags can be added as long as they are separated by factors of two.
        internal enum ReasonFlagType
        {
            ReAdded = 1,
            ReadingRequirementRemoved = 2
        }

        public DocumentUserHistory()
        {
            Session = null;
        }

        /// <summary>
        /// This is the Onbase internal document ID not the RG one.
        /// </summary>
        public long OnbaseDocumentID
        {
            get
            {
                return dataObject.itemnum;
            }
            set
            {
                dataObject.itemnum = value;
            }
        }

        public long DocumentRevision
        {
            get
            {
                return dataObject.docrevnum;
            }
            set
            {
                dataObject.docrevnum = value;
            }
        }

        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        public DateTime DateAdded
        {
            get
            {
                return dataObject.dateadded;
            }
            set
            {
                dataObject.dateadded = value;
            }
        }

        public DateTime DateViewed
        {
            get
            {
                return dataObject.dateviewed;
            }
            set
            {
                dataObject.dateviewed = value;
            }
        }

        // Set up the flag for whether the alert was removed due to reaching threshold (instead of being viewed or becoming overdue)
        private long ReasonFlag
        {
            get
            {
                return dataObject.reasonflag;
            }
            set
            {
                dataObject.reasonflag = value;
            }
        }

        public DateTime DateReAdded
        {
            get
            {
                return dataObject.datereadded;
            }
            set
            {
                dataObject.datereadded = value;
            }
        }
        // Set up the flag field for for flag use
        private long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }

        /// <summary>
        /// Tells whether a reading assignment was removed and then added back .
        /// </summary>
        public bool ReAdded
        {
            get
            {
                return (this.ReasonFlag & Convert.ToInt64(ReasonFlagType.ReAdded)) != 0;
            }
            // Once set, ReAdded can never be cleared: setting false throws when the flag is
            // already present and otherwise does nothing.
            set
            {
                if (value)
                {
                    this.ReasonFlag |= Convert.ToInt64(ReasonFlagType.ReAdded);
                }
                else
                {
                    if (this.ReAdded)
                    {
                        throw new KTUnknownException("Cannot change status to reading requirement not removed");
                    }
                }
            }
        }
        /// <summary>
        /// Flag for whether the reading assignment was removed (by the reading assignment threshold
        /// for the reading group)
        /// </summary>
        public bool ReadingRequirementRemoved
        {
            get
            {
                return (this.ReasonFlag & Convert.ToInt64(ReasonFlagType.ReadingRequirementRemoved)) != 0;
            }
            // One-way like ReAdded: setting false throws once the flag is set.
            set
            {
                if (value)
                {
                    this.ReasonFlag |= Convert.ToInt64(ReasonFlagType.ReadingRequirementRemoved);
                }
                else
                {
                    if (this.ReadingRequirementRemoved)
                    {
                        throw new KTUnknownException("Cannot change status to reading requirement not removed");
                    }
                }
            }
        }

        public bool Viewed
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.Viewed)) != 0;
            }
            // Unlike the association, DateViewed is not stamped here and must be copied
            // separately.
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.Viewed);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.Viewed);
                }
            }
        }

        public bool PartiallyViewed
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.PartiallyViewed)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.PartiallyViewed);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.PartiallyViewed);
                }
            }
        }

        public bool Important
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.Important)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.Important);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.Important);
                }
            }
        }


        public bool Rejected
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.Rejected)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.Rejected);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.Rejected);
                }
            }
        }

        public bool ViewAuthentication
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.Authentication)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.Authentication);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.Authentication);
                }
            }
        }

        public bool ViewAllPages
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.ViewAllPages)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.ViewAllPages);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.ViewAllPages);
                }
            }
        }

        public bool AllowRejection
        {
            get
            {
                return (this.Flags & Convert.ToInt64(FlagType.AllowRejection)) != 0;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Convert.ToInt64(FlagType.AllowRejection);
                }
                else
                {
                    this.Flags &= ~Convert.ToInt64(FlagType.AllowRejection);
                }
            }
        }

        /// <summary>
        /// Inserts new rows and updates existing ones; the doc argument is not used.
        /// </summary>
        internal void Save(Document doc)
        {
            DataAccess da = new DataAccess(Session);
            if (this.IsNew)
            {
                da.Insert(this);
            }
            else
            {
                da.Update(this);
            }
        }
    }
}
