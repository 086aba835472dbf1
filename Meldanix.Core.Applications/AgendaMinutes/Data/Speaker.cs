using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the speaker data object
    /// </summary>
    public class Speaker : CoreDataObjectContainerSessionBased<amspeaker>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Speaker()
        {
        }

        /// <summary>
        /// This constructor takes in a session and a speaker data object
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="speaker">The speaker data object</param>
        public Speaker(Session session, amspeaker speaker)
        {
            // The session is kept on the object, as required by the session-based base class.
            this.Session = session;
            // The given row is wrapped, not copied.
            this.dataObject = speaker;
        }

        #region Public Properties

        /// <summary>
        /// Get the ID
        /// </summary>
        public long ID
        {
            get
            {
                return this.dataObject.amspeakernum;
            }
            set
            {
                this.dataObject.amspeakernum = value;
            }
        }

        /// <summary>
        /// Get/set the first name
        /// </summary>
        public string Firstname
        {
            get
            {
                return this.dataObject.firstname;
            }
            set
            {
                this.dataObject.firstname = value;
            }
        }

        /// <summary>
        /// Get/set the last name
        /// </summary>
        public string Lastname
        {
            get
            {
                return this.dataObject.lastname;
            }
            set
            {
                this.dataObject.lastname = value;
            }
        }

        /// <summary>
        /// Get/set the middle name
        /// </summary>
        public string Middlename
        {
            get
            {
                return this.dataObject.middlename;
            }
            set
            {
                this.dataObject.middlename = value;
            }
        }

        /// <summary>
        /// Get/set the title
        /// </summary>
        public string Title
        {
            get
            {
                return this.dataObject.amspeakertitle;
            }
            set
            {
                this.dataObject.amspeakertitle = value;
            }
        }

        /// <summary>
        /// Get/set the address #1
        /// </summary>
        public string Address1
        {
            get
            {
                return this.dataObject.address1;
            }
            set
            {
                this.dataObject.address1 = value;
            }
        }

        /// <summary>
        /// Get/set the address #2
        /// </summary>
        public string Address2
        {
            get
            {
                return this.dataObject.address2;
            }
            set
            {
                this.dataObject.address2 = value;
            }
        }

        /// <summary>
        /// Get/set the city
        /// </summary>
        public string City
        {
            get
            {
                return this.dataObject.city;
            }
            set
            {
                this.dataObject.city = value;
            }
        }

        /// <summary>
        /// Get/set the state
        /// </summary>
        public string State
        {
            get
            {
                return this.dataObject.state;
            }
            set
            {
                this.dataObject.state = value;
            }
        }

        /// <summary>
        /// Get/set the zip code
        /// </summary>
        public string Zipcode
        {
            get
            {
                return this.dataObject.zipcode;
            }
            set
            {
                this.dataObject.zipcode = value;
            }
        }

        /// <summary>
        /// Get/set the email address
        /// </summary>
        public string Emailaddress
        {
            get
            {
                return this.dataObject.emailaddress;
            }
            set
            {
                this.dataObject.emailaddress = value;
            }
        }

        /// <summary>
        /// Get/set the ward
        /// </summary>
        public string Ward
        {
            get
            {
                return this.dataObject.ward;
            }
            set
            {
                this.dataObject.ward = value;
            }
        }

        /// <summary>
        /// Get/set the date created
        /// </summary>
        public DateTime Datecreated
        {
            // A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than
            // null.
            get
            {
                return this.dataObject.datecreated;
            }
            set
            {
                this.dataObject.datecreated = value;
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// This method gets a speaker list
        /// </summary>
        
        /// <param name="meetingID">The meeting id</param>
        /// <returns>A speaker list</returns>
        public static AmspeakerList GetSpeakerList(Session session, long meetingID)
        {
            // Speakers are looked up by meeting, not by item.
            MinutesDataAccess myData = new MinutesDataAccess(session);
            return myData.GetSpeakerList(meetingID);
        }

        /// <summary>
        /// Method converts this object to it's Element (KeyWorks framework construct for name/value pairs) representation.
        /// </summary>
        /// <returns>An Element</returns>
        public Element ToElement()
        {
            Element speakerElement = new Element("Speaker");

            // Keys are the amspeaker column names, so the client reads the element like a raw row.
            speakerElement.Properties.Add(amspeaker.Columns.AMSPEAKERNUM, this.ID);
            speakerElement.Properties.Add(amspeaker.Columns.FIRSTNAME, this.Firstname);
            speakerElement.Properties.Add(amspeaker.Columns.LASTNAME, this.Lastname);
            speakerElement.Properties.Add(amspeaker.Columns.MIDDLENAME, this.Middlename);
            speakerElement.Properties.Add(amspeaker.Columns.AMSPEAKERTITLE, this.Title);
            speakerElement.Properties.Add(amspeaker.Columns.ADDRESS1, this.Address1);
            speakerElement.Properties.Add(amspeaker.Columns.ADDRESS2, this.Address2);
            speakerElement.Properties.Add(amspeaker.Columns.CITY, this.City);
            speakerElement.Properties.Add(amspeaker.Columns.STATE, this.State);
            speakerElement.Properties.Add(amspeaker.Columns.ZIPCODE, this.Zipcode);
            speakerElement.Properties.Add(amspeaker.Columns.EMAILADDRESS, this.Emailaddress);
            speakerElement.Properties.Add(amspeaker.Columns.WARD, this.Ward);
            // Added as a DateTime value; how it is turned into text is up to the Element class.
            speakerElement.Properties.Add(amspeaker.Columns.DATECREATED, this.Datecreated);

            return speakerElement;
        }

        /// <summary>
        /// This method adds a new speaker
        /// </summary>

        /// <param name="speaker">The speaker to add</param>
        public static void Add(Session session, Speaker speaker)
        {
            // The speaker's ID is not read back here; any value the data layer assigns is set
            // there.
            MinutesDataAccess myData = new MinutesDataAccess(session);
            myData.AddSpeaker(speaker);
        }

        /// <summary>
        /// This method updates a speaker
        /// </summary>

        /// <param name="speaker">The speaker to update</param>
        public static void Update(Session session, Speaker speaker)
        {
            // The row to change is identified by the speaker passed in, so its ID must already be
            // set.
            MinutesDataAccess myData = new MinutesDataAccess(session);
            myData.UpdateSpeaker(speaker);
        }

        /// <summary>
        /// This method deletes a speaker
        /// </summary>
        public static void Delete(Session session, Speaker speaker)
        {
            // The whole speaker object is passed in, not just its ID.
            MinutesDataAccess myData = new MinutesDataAccess(session);
            myData.DeleteSpeaker(speaker);
        }

        #endregion
    }
}
