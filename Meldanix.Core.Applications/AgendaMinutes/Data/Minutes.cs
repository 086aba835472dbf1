/*
 * Wraps generated row objects for meeting minutes, motions, motion series, votes, minute history,
 * document-generation templates, motion result types, tags and motion types in classes that expose
 * each column as a typed property. Most getters and setters read or write straight through to the
 * wrapped dataObject, so changes land on the row object itself. A few values, such as sequence
 * numbers and user or type names, are held in private fields beside the row. The static methods
 * are thin entry points: each builds a fresh MinutesDataAccess or DataAccess from the given
 * Session and hands the work over, returning IDs or the list types declared here. The template
 * class packs several booleans into bits of one long Flags column.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.Minutes.Data;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// The attribute declares a numeric seqnum column bound to the _sequence field rather than to a
    /// column of the amminute row, so the sequence travels with the wrapper but no accessor here
    /// reads it from or writes it to dataObject.
    /// </summary>
    [VirtualColumn("seqnum", DataType.Numeric, 0, Property = "_sequence")]
    public class Minute : CoreDataObjectContainerSessionBased<amminute>
    {
        /// <summary>
        /// Filled only by the constructor that takes an amaieventorder, or through Sequence; every
        /// other constructor leaves it at 0.
        /// </summary>
        private long _sequence;

        public Minute()
        {
        }

        public Minute(amminute minute)
        {
            this.dataObject = minute;
        }

        /// <summary>
        /// Takes the sequence from the event-order row, so seqnum 3 gives Sequence 3; a null
        /// eventOrder throws NullReferenceException when seqnum is read.
        /// </summary>
        public Minute(amminute minute, amaieventorder eventOrder)
        {
            this.dataObject = minute;
            _sequence = eventOrder.seqnum;
        }

        /// <summary>
        /// Only this constructor attaches a Session; the others leave it unset.
        /// </summary>
        public Minute(Session session, amminute minute)
        {
            this.Session = session;
            this.dataObject = minute;
        }

        public long ID
        {
            get => dataObject.amminutenum;
            set => dataObject.amminutenum = value;
        }

        public long AgendaItemID
        {
            get => dataObject.agendaitemnum;
            set => dataObject.agendaitemnum = value;
        }

        /// <summary>
        /// Text passes through StringUtility.InsertMissingCarriageReturnCharacters on both get and
        /// set, so text written here and text read back go through the same line-ending handling,
        /// and the getter also applies it to rows that were written elsewhere.
        /// </summary>
        public string Text
        {
            get => StringUtility.InsertMissingCarriageReturnCharacters(dataObject.amminute_);
            set => dataObject.amminute_ = StringUtility.InsertMissingCarriageReturnCharacters(value);
        }

        public long EventOrderID
        {
            get => dataObject.amaieventordernum;
            set => dataObject.amaieventordernum = value;
        }

        public DateTime EventTime
        {
            get => dataObject.ameventtime;
            set => dataObject.ameventtime = value;
        }

        public long Type
        {
            get => dataObject.amminutetype;
            set => dataObject.amminutetype = value;
        }


        public long Flags
        {
            get => dataObject.flags;
            set => dataObject.flags = value;
        }

        /// <summary>
        /// Held only on the wrapper, so changing it does not alter dataObject; UpdateSequence and
        /// UpdateParent take the new sequence as an explicit argument instead.
        /// </summary>
        public long Sequence
        {
            get => _sequence;
            set => _sequence = value;
        }

        /// <summary>
        /// Returns minute.ID read after AddMinute finishes, so the caller gets whatever ID the data
        /// layer leaves on the object; if the insert assigns none, the caller's own value comes
        /// back unchanged.
        /// </summary>
        public static long Add(Session session, Minute minute)
        {
            var data = new MinutesDataAccess(session);
            data.AddMinute(minute);
            return minute.ID;
        }

        public static void Update(Session session, Minute minute)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMinute(minute);
        }

        /// <summary>
        /// Each of the three fields is written by its own call, and only when its argument carries
        /// a value, so a caller can change one field and leave the rest. For example, null text,
        /// MinuteType.None and a real date update only the event time.
        /// </summary>
        public static void UpdateTextAndType(Session session, long minuteId, string newText, MinuteType newType, DateTime eventDate)
        {
            var data = new MinutesDataAccess(session);
            // Null or empty text is skipped, so this method cannot blank out a minute's text.
            if (StringUtils.IsNotNullOrEmpty(newText))
            {
                data.UpdateMinuteText(minuteId, newText);
            }

            // MinuteType.None means the type is left alone; any other value is stored as its int
            // value.
            if (newType != MinuteType.None)
            {
                data.UpdateMinuteType(minuteId, (int)newType);
            }

            // DateTime.MinValue marks "no date given", since a DateTime parameter cannot be null.
            if (eventDate != DateTime.MinValue)
            {
                data.UpdateMinuteEventTime(minuteId, eventDate);
            }
        }

        /// <summary>
        /// Sets the new parent and the new position in one data-layer call, so parent and sequence
        /// are always passed together.
        /// </summary>
        public static void UpdateParent(Session session, long minuteId, long newParentID, long newSequence)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMinuteParent(minuteId, newParentID, newSequence);
        }

        public static void UpdateSequence(Session session, long minuteId, long newSequence)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMinuteSequence(minuteId, newSequence);
        }

        public static void Delete(Session session, long minuteID)
        {
            var data = new MinutesDataAccess(session);
            data.DeleteMinute(minuteID);
        }

        /// <summary>
        /// This overload hands a whole list of IDs to the data layer in one call; the overload
        /// above deletes a single ID.
        /// </summary>
        public static void Delete(Session session, List<long> minuteIds)
        {
            var data = new MinutesDataAccess(session);
            data.DeleteMinute(minuteIds);
        }

        /// <summary>
        /// Unlike the motion list below, no fallback query runs when this result is empty.
        /// </summary>
        public static MinuteList GetMeetingMinuteList(Session session, long meetingID, OutlineType outlineType)
        {
            var data = new MinutesDataAccess(session);
            return data.GetMeetingMinuteList(meetingID, outlineType);
        }
    }

    public class MinuteList : DataObjectList<Minute>
    {
        public MinuteList()
        {
        }
    }

    /// <summary>
    /// Wraps an amdocgentemplate row. Besides the plain column properties, the boolean Is...
    /// properties below read and write single bits of Flags, and Serializer and Deserializer
    /// convert the ten column properties to and from an Element.
    /// </summary>
    public class MinutesDocumentTemplate : CoreDataObjectContainerSessionBased<amdocgentemplate>
    {
        public long ID
        {
            get => dataObject.docgennum;
            set => dataObject.docgennum = value;
        }

        public string Name
        {
            get => dataObject.docgenname;
            set => dataObject.docgenname = value;
        }

        public string StyleSheet
        {
            get => dataObject.docgenstylesheet;
            set => dataObject.docgenstylesheet = value;
        }

        public long ItemID
        {
            get => dataObject.itemnum;
            set => dataObject.itemnum = value;
        }

        public long Flags
        {
            get => dataObject.flags;
            set => dataObject.flags = value;
        }

        public long Type
        {
            get => dataObject.docgentype;
            set => dataObject.docgentype = value;
        }

        public long DocumentTypeID
        {
            get => dataObject.itemtypenum;
            set => dataObject.itemtypenum = value;
        }

        public long FileTypeID
        {
            get => dataObject.filetypenum;
            set => dataObject.filetypenum = value;
        }

        public string FileExtension
        {
            get => dataObject.fileextension;
            set => dataObject.fileextension = value;
        }

        public string SaveFilePath
        {
            get => dataObject.amfilepath;
            set => dataObject.amfilepath = value;
        }

        public MinutesDocumentTemplate()
        {
        }

        public MinutesDocumentTemplate(amdocgentemplate documentGenerationTemplate)
        {
            this.dataObject = documentGenerationTemplate;
        }

        /// <summary>
        /// Returns the templates for a meeting and DocGenType as a MinutesDocumentTemplateList
        /// built by the data layer.
        /// </summary>
        public static MinutesDocumentTemplateList GetDocumentGenerationTemplateList(Session session, long meetingID, DocGenType documentType)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            return data.GetDocumentGenerationTemplateList(meetingID, documentType);
        }

        /// <summary>
        /// Bit 1 of Flags; the getter masks out every other bit, so Flags 13 (1+4+8) reads true
        /// here.
        /// </summary>
        public bool IsSaveToFile
        {
            get { return (Flags & 1) == 1; }
            set
            {
                if (value)
                {
                    Flags |= 1;
                }
                else
                {
                    // ~1 is the int -2, which widens to a long with every bit set except bit 0.
                    // Only bit 0 is cleared and the higher bits of the long survive, so 7 becomes
                    // 6.
                    Flags &= ~1;
                }
            }
        }

        /// <summary>
        /// Bit 2 of Flags, handled like IsSaveToFile: setting true ORs 2 in and setting false ANDs
        /// with ~2, so Flags 3 becomes 1.
        /// </summary>
        public bool IsSaveToOnbase
        {
            get { return (Flags & 2) == 2; }
            set
            {
                if (value)
                {
                    Flags |= 2;
                }
                else
                {
                    Flags &= ~2;
                }
            }
        }

        /// <summary>
        /// Bit 4 of Flags; together with bit 8 it also decides IsDocumentTemplate below.
        /// </summary>
        public bool IsStyleSheet
        {
            get { return (Flags & 4) == 4; }
            set

            {
                if (value)
                {
                    Flags |= 4;
                }
                else
                {
                    Flags &= ~4;
                }
            }
        }

        /// <summary>
        /// Bit 8 of Flags; setting it true makes IsDocumentTemplate read false.
        /// </summary>
        public bool IsCompileTemplate
        {
            get { return (Flags & 8) == 8; }
            set
            {
                if (value)
                {
                    Flags |= 8;
                }
                else
                {
                    Flags &= ~8;
                }
            }
        }

        /// <summary>
        /// Determines if template is a document template
        /// </summary>
        public bool IsDocumentTemplate
        {
            // True only when bits 4 and 8 are both clear: Flags 0 or 1 gives true, while Flags 5
            // or 9 gives false.
            get { return (Flags & 4) != 4 && (Flags & 8) != 8; }
            // Assigning true clears bits 4 and 8 and keeps every other bit, so Flags 13 becomes 1;
            // assigning false leaves Flags unchanged.
            set
            {
                if (value)
                {
                    Flags &= ~4;
                    Flags &= ~8;
                }
            }
        }

        /// <summary>
        /// Bit 16 of Flags, set and cleared the same way as the bits above; bit 32 follows in
        /// IsOpenAfterCompleteFile.
        /// </summary>
        public bool IsOpenAfterCompleteOBDoc
        {
            get { return (Flags & 16) == 16; }
            set
            {
                if (value)
                {
                    Flags |= 16;
                }
                else
                {
                    Flags &= ~16;
                }
            }
        }

        public bool IsOpenAfterCompleteFile
        {
            get { return (Flags & 32) == 32; }
            set
            {
                if (value)
                {
                    Flags |= 32;
                }
                else
                {
                    Flags &= ~32;
                }
            }
        }

        /// <summary>
        /// Built once when the type is first used and shared by every instance. It reads the ten
        /// column properties by name, and the Is... flags need no entries of their own because they
        /// live inside Flags.
        /// </summary>
        public static readonly ElementSerializer<MinutesDocumentTemplate> Serializer =
          ElementSerializerFactory.BuildSerializer<MinutesDocumentTemplate>()
          .AddValue("ID", d => d.ID)
          .AddValue("Name", d => d.Name)
          .AddValue("StyleSheet", d => d.StyleSheet)
          .AddValue("ItemID", d => d.ItemID)
          .AddValue("Flags", d => d.Flags)
          .AddValue("Type", d => d.Type)
          .AddValue("DocumentTypeID", d => d.DocumentTypeID)
          .AddValue("FileTypeID", d => d.FileTypeID)
          .AddValue("FileExtension", d => d.FileExtension)
          .AddValue("SaveFilePath", d => d.SaveFilePath)
          .CreateSerializer();

        /// <summary>
        /// Lists the same ten property names as Serializer, so an Element written by Serializer can
        /// be read back into every property; a property added to only one of the two lists would
        /// not round-trip.
        /// </summary>
        public static readonly ElementDeserializer<MinutesDocumentTemplate> Deserializer =
          ElementSerializerFactory.BuildDeserializer<MinutesDocumentTemplate>()
          .SetProperty("ID")
          .SetProperty("Name")
          .SetProperty("StyleSheet")
          .SetProperty("ItemID")
          .SetProperty("Flags")
          .SetProperty("Type")
          .SetProperty("DocumentTypeID")
          .SetProperty("FileTypeID")
          .SetProperty("FileExtension")
          .SetProperty("SaveFilePath")
          .CreateDeserializer();
    }

    public class MinutesDocumentTemplateList : DataObjectList<MinutesDocumentTemplate>
    {
        public MinutesDocumentTemplateList()
        {
        }
    }

    /// <summary>
    /// The username column is declared as a String of length 75 and bound to _userName, which is
    /// filled from a useraccount row rather than from amminutehistory.
    /// </summary>
    [VirtualColumn("username", DataType.String, 75, Property = "_userName")]
    public class MinutesHistory : DataObjectContainer<amminutehistory>
    {
        private string _userName;

        public long ID
        {
            get => dataObject.amminutehistnum;
            set => dataObject.amminutehistnum = value;
        }

        public long MeetingID
        {
            get => dataObject.ammeetingnum;
            set => dataObject.ammeetingnum = value;
        }

        public long UserID
        {
            get => dataObject.usernum;
            set => dataObject.usernum = value;
        }

        public DateTime EventTime
        {
            get => dataObject.ameventtime;
            set => dataObject.ameventtime = value;
        }

        public string EventType
        {
            get => dataObject.ameventtype;
            set => dataObject.ameventtype = value;
        }

        public string EventDetail
        {
            get => dataObject.ameventdetail;
            set => dataObject.ameventdetail = value;
        }

        public string IPAddress
        {
            get => dataObject.amipaddress;
            set => dataObject.amipaddress = value;
        }

        public string UserName
        {
            get => _userName;
            set => _userName = value;
        }

        public MinutesHistory()
        {
        }

        /// <summary>
        /// Copies the user's name from the useraccount row at construction, and a null userAccount
        /// throws NullReferenceException; the parameterless constructor leaves UserName null.
        /// </summary>
        public MinutesHistory(amminutehistory minutesHistory, useraccount userAccount)
        {
            this.dataObject = minutesHistory;
            _userName = userAccount.username;
        }

        /// <summary>
        /// Inserts one history entry through MinutesDataAccess; unlike the Add methods on the other
        /// classes, it returns nothing.
        /// </summary>
        public static void AddMinutesHistory(Session session, MinutesHistory minutesHistory)
        {
            var data = new MinutesDataAccess(session);
            data.AddMinutesHistory(minutesHistory);
        }

        public static MinutesHistoryList GetMinutesHistoryList(Session session, long meetingID)
        {
            var data = new MinutesDataAccess(session);
            return data.GetMinutesHistoryList(meetingID);
        }
    }

    public class MinutesHistoryList : DataObjectList<MinutesHistory>
    {
        public MinutesHistoryList()
        {
        }
    }

    /// <summary>
    /// Two values are declared as columns bound to fields instead of row columns: the sequence and
    /// the motion type's name, both filled from the extra rows passed to the constructors.
    /// </summary>
    [VirtualColumn("seqnum", DataType.Numeric, 0, Property = "_sequence")]
    [VirtualColumn("motiontypename", DataType.String, 100, Property = "_motionTypeName")]
    public class MinutesMotion : CoreDataObjectContainerSessionBased<ammotion>
    {
        private long _sequence;
        private string _motionTypeName;

        public MinutesMotion()
        {
        }

        public MinutesMotion(ammotion motion)
        {
            this.dataObject = motion;
        }

        /// <summary>
        /// Builds a motion from its row plus related rows. motionType must be non-null because its
        /// name is read directly, while eventOrder and resultType are optional.
        /// </summary>
        public MinutesMotion(ammotion motion, ammotiontype motionType, amaieventorder eventOrder = null, ammotionrslttype resultType = null)
        {
            this.dataObject = motion;
            _motionTypeName = motionType.motiontypename;
            // Without an event-order row, Sequence takes the motion's own motionnum, so motion 42
            // gets Sequence 42; with one, seqnum is used.
            if (eventOrder == null)
            {
                _sequence = motion.motionnum;
            }
            else
            {
                _sequence = eventOrder.seqnum;
            }
            // only set the result if the result type has a status set in the database.
            if (resultType != null && resultType.ammotionstatus > 0)
            {
                // Overwrites amresults on the row object itself; when the result type's status is
                // 0, the loaded amresults is kept.
                Results = resultType.ammotionstatus;
            }
        }

        /// <summary>
        /// Attaches a Session and the type name; Sequence is not set here, so it stays 0, and
        /// Results keeps the row's value.
        /// </summary>
        public MinutesMotion(Session session, ammotion motion, ammotiontype motionType, ammeetxagendaitem meetingXAgendaItem)
        {
            this.Session = session;
            this.dataObject = motion;
            this.MotionTypeName = motionType.motiontypename;
        }

        public long ID
        {
            get => dataObject.motionnum;
            set => dataObject.motionnum = value;
        }

        public long MotionTypeID
        {
            get => dataObject.motiontypenum;
            set => dataObject.motiontypenum = value;
        }

        public string MotionTypeName
        {
            get => _motionTypeName;
            set => _motionTypeName = value;
        }

        public long Sequence
        {
            get => _sequence;
            set => _sequence = value;
        }

        public long MovedBy
        {
            get => dataObject.ammovedby;
            set => dataObject.ammovedby = value;
        }

        public long VoteType
        {
            get => dataObject.amvotetype;
            set => dataObject.amvotetype = value;
        }

        /// <summary>
        /// Uses the same line-ending handling as Minute.Text, applied on both read and write.
        /// </summary>
        public string Notes
        {
            get => StringUtility.InsertMissingCarriageReturnCharacters(dataObject.amnotes);
            set => dataObject.amnotes = StringUtility.InsertMissingCarriageReturnCharacters(value);
        }

        public long AgendaItemID
        {
            get => dataObject.agendaitemnum;
            set => dataObject.agendaitemnum = value;
        }

        public long Results
        {
            get => dataObject.amresults;
            set => dataObject.amresults = value;
        }

        public long SecondBy
        {
            get => dataObject.amsecondedby;
            set => dataObject.amsecondedby = value;
        }

        public long ResultTypeID
        {
            get => dataObject.ammtnrslttypenum;
            set => dataObject.ammtnrslttypenum = value;
        }

        public long EventOrderID
        {
            get => dataObject.amaieventordernum;
            set => dataObject.amaieventordernum = value;
        }

        public DateTime EventTime
        {
            get => dataObject.ameventtime;
            set => dataObject.ameventtime = value;
        }

        public long SeriesID
        {
            get => dataObject.ammotionseriesnum;
            set => dataObject.ammotionseriesnum = value;
        }

        /// <summary>
        /// Like Minute.Add, returns motion.ID as it stands after AddMotion returns.
        /// </summary>
        public static long Add(Session session, MinutesMotion motion)
        {
            var data = new MinutesDataAccess(session);
            data.AddMotion(motion);
            return motion.ID;
        }

        /// <summary>
        /// Applies one vote type and one result type to every motion in motionIds in a single
        /// data-layer call.
        /// </summary>
        public static void UpdateResult(Session session, List<long> motionIds, long voteType, long resultTypeId)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotionResult(motionIds, voteType, resultTypeId);
        }

        public static void Update(Session session, MinutesMotion motion)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotion(motion);
        }

        /// <summary>
        /// Only ID and EventTime are taken from the motion; no other changed property is sent by
        /// this call.
        /// </summary>
        public static void UpdateEventTime(Session session, MinutesMotion motion)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotionEventTime(motion.ID, motion.EventTime);
        }

        /// <summary>
        /// Sends only ID, MotionTypeID and Notes, and Notes has already passed through the
        /// line-ending helper when it is read here.
        /// </summary>
        public static void UpdateTypeAndText(Session session, MinutesMotion motion)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotionTypeAndText(motion.ID, motion.MotionTypeID, motion.Notes);
        }

        /// <summary>
        /// The mover and seconder setters and clearers each act on a whole list of motion IDs.
        /// ClearMoverAndSeconderOnMotion covers both roles in one call, while ClearSeconderOnMotion
        /// leaves the mover in place.
        /// </summary>
        public static void SetMoverOnMotion(Session session, List<long> motionIds, long moverID)
        {
            var data = new MinutesDataAccess(session);
            data.SetMoverOnMotion(motionIds, moverID);
        }

        public static void ClearMoverAndSeconderOnMotion(Session session, List<long> motionIds)
        {
            var data = new MinutesDataAccess(session);
            data.ClearMoverAndSeconderOnMotion(motionIds);
        }

        public static void SetSeconderOnMotion(Session session, List<long> motionIds, long seconderID)
        {
            var data = new MinutesDataAccess(session);
            data.SetSeconderOnMotion(motionIds, seconderID);
        }

        public static void ClearSeconderOnMotion(Session session, List<long> motionIds)
        {
            var data = new MinutesDataAccess(session);
            data.ClearSeconderOnMotion(motionIds);
        }

        public static void UpdateParent(Session session, long motionId, long newParentID, long newSequence)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotionParent(motionId, newParentID, newSequence);
        }

        public static void UpdateSequence(Session session, long motionId, long newSequence)
        {
            var data = new MinutesDataAccess(session);
            data.UpdateMotionSequence(motionId, newSequence);
        }

        public static void Delete(Session session, List<long> motionIDs)
        {
            var data = new MinutesDataAccess(session);
            data.DeleteMotion(motionIDs);
        }

        /// <summary>
        /// Queries the current data first and falls back to GetLegacyMeetingMotionsList for the
        /// same meeting and outline type only when that first query returns nothing.
        /// </summary>
        public static MinutesMotionsList GetMeetingMotionsList(Session session, long meetingID, OutlineType outlineType)
        {
            var data = new MinutesDataAccess(session);
            var motionsList = data.GetMeetingMotionsList(meetingID, outlineType);
            // An empty first result is the only trigger, so a meeting with even one current motion
            // never gets its legacy motions; when both queries are empty, the legacy query's empty
            // list is returned.
            if(motionsList.Count == 0)
            {
                motionsList = data.GetLegacyMeetingMotionsList(meetingID,outlineType);
            }
            return motionsList;
        }

        /// <summary>
        /// Returns false and leaves motion null when GetMotion returns null; otherwise the found
        /// motion comes out through the out parameter.
        /// </summary>
        public static bool TryGetMotion(Session session, long motionId, out MinutesMotion motion)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            motion = data.GetMotion(motionId);
            return motion != null;
        }
    }

    public class MinutesMotionsList : DataObjectList<MinutesMotion>
    {
        public MinutesMotionsList()
        {
        }
    }

    /// <summary>
    /// Wraps an ammotionseries row; MinutesMotion.SeriesID reads the column of the same name,
    /// ammotionseriesnum, on each motion.
    /// </summary>
    public class MinutesMotionSeries : CoreDataObjectContainerSessionBased<ammotionseries>
    {

        public MinutesMotionSeries()
        {
        }

        public MinutesMotionSeries(ammotionseries motionseries)
        {
            this.dataObject = motionseries;
        }

        public long ID
        {
            get => dataObject.ammotionseriesnum;
            set => dataObject.ammotionseriesnum = value;
        }

        public long MeetingID
        {
            get => dataObject.ammeetingnum;
            set => dataObject.ammeetingnum = value;
        }

        public long MotionTypeID
        {
            get => dataObject.motiontypenum;
            set => dataObject.motiontypenum = value;
        }

        public string DefaultText
        {
            get => dataObject.defaulttext;
            set => dataObject.defaulttext = value;
        }

        public long VoteType
        {
            get => dataObject.amvotetype;
            set => dataObject.amvotetype = value;
        }

        public long MovedBy
        {
            get => dataObject.ammovedby;
            set => dataObject.ammovedby = value;
        }

        public long SecondedBy
        {
            get => dataObject.amsecondedby;
            set => dataObject.amsecondedby = value;
        }

        public long MotionResultTypeID
        {
            get => dataObject.ammtnrslttypenum;
            set => dataObject.ammtnrslttypenum = value;
        }

        public DateTime EventTime
        {
            get => dataObject.ameventtime;
            set => dataObject.ameventtime = value;
        }

        public long Flags
        {
            get => dataObject.flags;
            set => dataObject.flags = value;
        }

        /// <summary>
        /// Builds the Element by hand, keyed by the ammotionseries.Columns constants rather than by
        /// property names as the template Serializer does. IDictionary.Add throws if a key is added
        /// twice, so each column constant may appear only once.
        /// </summary>
        public Element ToElement()
        {
            Element element = new Element("MinutesMotionSeries");
            System.Collections.IDictionary properties = element.Properties;
            properties.Add(ammotionseries.Columns.AMMOTIONSERIESNUM, ID);
            properties.Add(ammotionseries.Columns.AMMEETINGNUM, MeetingID);
            properties.Add(ammotionseries.Columns.MOTIONTYPENUM, MotionTypeID);
            properties.Add(ammotionseries.Columns.DEFAULTTEXT, DefaultText);
            properties.Add(ammotionseries.Columns.AMVOTETYPE, VoteType);
            properties.Add(ammotionseries.Columns.AMMOVEDBY, MovedBy);
            properties.Add(ammotionseries.Columns.AMSECONDEDBY, SecondedBy);
            properties.Add(ammotionseries.Columns.AMMTNRSLTTYPENUM, MotionResultTypeID);
            properties.Add(ammotionseries.Columns.AMEVENTTIME, EventTime);
            properties.Add(ammotionseries.Columns.FLAGS, Flags);
            return element;
        }

        /// <summary>
        /// Returns motionSeries.ID as it is left on the object after AddMotionSeries.
        /// </summary>
        public static long Add(Session session, MinutesMotionSeries motionSeries)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            data.AddMotionSeries(motionSeries);
            return motionSeries.ID;
        }
    }

    public class MinutesVote : CoreDataObjectContainerSessionBased<amvote>
    {

        public MinutesVote()
        {
        }

        /// <summary>
        /// voteType is optional: when it is null, the lifted comparison null &gt; 0 is false, so
        /// VoteChoice keeps the amvote row's value, just as it does when amvotetypenum is 0.
        /// </summary>
        public MinutesVote(amvote vote, amvotetype voteType)
        {
            this.dataObject = vote;
            // For example, a vote type with amvotetypenum 5 copies its amvotechoice onto the vote
            // row, overwriting the loaded choice.
            if (voteType?.amvotetypenum > 0)
            {
                VoteChoice = voteType.amvotechoice;
            }
        }

        public long ID
        {
            get => dataObject.amvotenum;
            set => dataObject.amvotenum = value;
        }

        public long MotionID
        {
            get => dataObject.motionnum;
            set => dataObject.motionnum = value;
        }

        public long MemberID
        {
            get => dataObject.ammembernum;
            set => dataObject.ammembernum = value;
        }

        public long VoteChoice
        {
            get => dataObject.amvotechoice;
            set => dataObject.amvotechoice = value;
        }

        public long VoteTypeID
        {
            get => dataObject.amvotetypenum;
            set => dataObject.amvotetypenum = value;
        }

        /// <summary>
        /// Returns vote.ID after AddMinutesVote, following the same pattern as the other Add
        /// methods.
        /// </summary>
        public static long Add(Session session, MinutesVote vote)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            data.AddMinutesVote(vote);
            return vote.ID;
        }

        public static void Update(Session session, MinutesVote vote)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            data.UpdateMinutesVote(vote);
        }

        /// <summary>
        /// Takes the whole vote object rather than an ID, unlike the Delete methods on Minute and
        /// MinutesMotion.
        /// </summary>
        public static void Delete(Session session, MinutesVote vote)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            data.DeleteMinutesVote(vote);
        }

        public static MinutesVoteList GetMeetingVotesList(Session session, long meetingID, OutlineType outlineType)
        {
            MinutesDataAccess data = new MinutesDataAccess(session);
            return data.GetMeetingVotesList(meetingID, outlineType);
        }
    }

    public class MinutesVoteList : DataObjectList<MinutesVote>
    {

        public MinutesVoteList()
        {
        }
    }

    public class MotionResultType : DataObjectContainer<ammotionrslttype>
    {
        public long ID
        {
            get => dataObject.ammtnrslttypenum;
            set => dataObject.ammtnrslttypenum = value;
        }

        public string Description
        {
            get => dataObject.ammtnrsltdescription;
            set => dataObject.ammtnrsltdescription = value;
        }

        public long MotionStatus
        {
            get => dataObject.ammotionstatus;
            set => dataObject.ammotionstatus = value;
        }

        public MotionResultType()
        {
        }
    }

    /// <summary>
    /// These static helpers use DataAccess rather than MinutesDataAccess; the update takes a plain
    /// List, so callers can pass any set of result types.
    /// </summary>
    public class MotionResultTypeList : DataObjectList<MotionResultType>
    {
        public static MotionResultTypeList GetMotionResultTypeList(Session session)
        {
            DataAccess data = new DataAccess(session);
            return data.GetMotionResultTypeList();
        }

        public static void UpdateMotionResultTypeList(Session session, List<MotionResultType> motionResultTypes)
        {
            DataAccess data = new DataAccess(session);
            data.UpdateMotionResultTypes(motionResultTypes);
        }

        public MotionResultTypeList()
        {
        }
    }

    /// <summary>
    /// IsField and Deleted live only on the wrapper, not in the amminutetag row, so a new wrapper
    /// starts with both false until a caller sets them.
    /// </summary>
    public class MotionTag : CoreDataObjectContainerDataSourceBased<amminutetag>
    {
        private bool _isField;
        private bool _deleted;

        public long ID
        {
            get => dataObject.amminutetagnum;
            set => dataObject.amminutetagnum = value;
        }

        public string Name
        {
            get => dataObject.amminutetagname;
            set => dataObject.amminutetagname = value;
        }

        public string Value
        {
            get => dataObject.amminutetagvalue;
            set => dataObject.amminutetagvalue = value;
        }

        public bool IsField
        {
            get => _isField;
            set => _isField = value;
        }

        public bool Deleted
        {
            get => _deleted;
            set => _deleted = value;
        }

        public MotionTag()
        {
        }
    }

    public class MotionTagList : DataObjectList<MotionTag>
    {
        public static MotionTagList GetMotionTags(Session session)
        {
            DataAccess data = new DataAccess(session);
            return data.GetMotionTags();
        }

        public MotionTagList()
        {
        }
    }

    /// <summary>
    /// Deleted and TemporaryID are auto-properties held on the wrapper rather than columns of
    /// ammotiontype, so they start as false and 0 and are never read from the row.
    /// </summary>
    public class MotionType : CoreDataObjectContainerDataSourceBased<ammotiontype>
    {
        public long ID
        {
            get => dataObject.motiontypenum;
            set => dataObject.motiontypenum = value;
        }

        public string Name
        {
            get => dataObject.motiontypename;
            set => dataObject.motiontypename = value;
        }

        public long Flags
        {
            get => dataObject.flags;
            set => dataObject.flags = value;
        }

        public string DefaultText
        {
            get => dataObject.amdefaulttext;
            set => dataObject.amdefaulttext = value;
        }

        public long Sequence
        {
            get => dataObject.seqnum;
            set => dataObject.seqnum = value;
        }

        public bool Deleted { get; set; }
        public long TemporaryID { get; set; }

        public MotionType() { }
    }

    /// <summary>
    /// Reads and updates motion types through DataAccess; UpdateMotionTypes receives the whole
    /// list, including any entries where the caller has set Deleted or TemporaryID.
    /// </summary>
    public class MotionTypeList : DataObjectList<MotionType>
    {
        public static MotionTypeList GetMotionTypes(Session session)
        {
            DataAccess data = new DataAccess(session);
            return data.GetMotionTypes();
        }

        public static void UpdateMotionTypes(Session session, List<MotionType> motionTypes)
        {
            DataAccess data = new DataAccess(session);
            data.UpdateMotionTypes(motionTypes);
        }

        public MotionTypeList()
        {
        }
    }
}
