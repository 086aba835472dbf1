/*
 * Wraps one record tying a user to a document revision, exposing its columns as properties and
 * packing boolean states into a single long bit field through the FlagType values. Turning Viewed
 * on, or setting Rejected either way, also stamps DateViewed with the data source's current time.
 * That needs Session to be assigned, because the constructor leaves it null. Name is loaded lazily
 * from the core document and undecorated once. Save inserts new records and updates stored ones
 * through DataAccess.
 */
using System;

using Meldanix;
using Meldanix.Data;

using Meldanix.Common.Core;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentUserAssociation : CoreDataObjectContainerSessionBased<Schema.rgdocumentxuser>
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
        /// <summary>
        /// Cached name; while it is empty, Name tries the lookup again on each read.
        /// </summary>
        internal string _documentName;
        /// <summary>
        /// False until the cached name has been through UndecorateExpandName; reset whenever a
        /// fresh name is loaded.
        /// </summary>
        private bool _isNameUndecorated;

        public DocumentUserAssociation()
        {
            this.Session = null;
            // Starts with no session and an empty name, so Name attempts a lookup on its first
            // read.
            this._documentName = string.Empty;
        }

        // Should have been called "GetDataObject...", there is no "Set"
        public FenteLor.rgdocumentxuser DocumentXUserObject
        {
            get
            {
                return dataObject;
            }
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

        private string UndecorateExpandName(string name)
        {
            // Strips decorations first, then removes every match of the DocRealTimeSymbols
            // pattern.
            return AutoNameUtility.RegEx.DocRealTimeSymbols.Replace(AutoNameUtility.StripDecorations(name), string.Empty);
        }

        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_documentName))
                {
                    // Looks up the core document by OnbaseDocumentID through Session, so Session
                    // must be set before the first read.
                    Meldanix.Core.Document document = Meldanix.Core.Document.FromID(Session, this.OnbaseDocumentID);

                    if (document != null)
                    {
                        _documentName = document.Name;
                        _isNameUndecorated = false;
                    }
                }

                // Undecoration runs once for each loaded name, whether it came from the lookup or
                // was placed in _documentName directly; if the lookup found nothing, the empty
                // cached value goes through it instead.
                if (!_isNameUndecorated)
                {
                    _documentName = UndecorateExpandName(_documentName);
                    _isNameUndecorated = true;
                }

                return _documentName;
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

        public bool Viewed
        {
            get
            {
                // Each getter masks its bit: with flags 5, 5 & 1 is nonzero, so Viewed reads true,
                // while 5 & 512 is 0, so Rejected reads false.
                return (this.Flags & Convert.ToInt64(FlagType.Viewed)) != 0;
            }
            set
            {
                if (value)
                {
                    // Only the change from off to on stamps DateViewed, so setting true again
                    // keeps the first viewing time; clearing the flag leaves DateViewed unchanged.
                    if (!this.Viewed)
                    {
                        this.Flags |= Convert.ToInt64(FlagType.Viewed);
                        this.DateViewed = DataSource.GetDataSourceTime(this.Session.DataSourceName);
                    }
                }
                else
                {
                    // Clearing uses the complement mask: with flags 5 (Viewed and Important), 5 &
                    // ~1 gives 4, which keeps Important.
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

                // Unlike Viewed, the timestamp is taken on every assignment, including setting
                // false or repeating the current value.
                this.DateViewed = DataSource.GetDataSourceTime(this.Session.DataSourceName);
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

        internal void Save()
        {
            DataAccess da = new DataAccess(Session);
            // IsNew picks insert for a record not yet stored and update otherwise.
            if (this.IsNew)
            {
                da.Insert(this);

            }
            else
            {
                da.Update(this);
            }
        }

        internal void Save(Document doc, bool IsNewMemberOrGroup)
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

        internal void Delete(Document doc)
        {
            DataAccess da = new DataAccess(Session);
            da.Delete(this);
        }
    }
}
