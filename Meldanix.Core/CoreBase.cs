using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is used to read a FILE output by a document processing system - usually OnBase.
    /// It can handle PK, W/O, and single statement documents that begin directly with the
    /// statement start record type (NOT, NMO, or NSO) and end with a single end statement record (NEO, NXO).
    /// Parse all of the records into internal objects.  With the passage of time and
    /// advances in computer processing power, there's no reason to read parts of the file rather than
    /// everything.
    /// </summary>
	public class StatementParser
	{
		StreamReader Reader;
		string LocalTemp;
        string DelimiterStr;
		string MasterSticky;
		StatementFileBuffer FB;
		StatementObjectManager SOM;
		long RecordNumberLength;
		bool RecordsParsed { get; set;}
		CoreDynamicDocument ExternalObject;

		/// <summary>
		/// Initialize's result when there is no reader or the first read fails.
		/// </summary>
		public enum eErrors
		{
			Failure = -2
		}

		public StatementParser(CoreDynamicDocument _externalObject)
		{
			FB = new StatementFileBuffer();
			SOM = new StatementObjectManager();
			ExternalObject = _externalObject;
			RecordNumberLength = ExternalObject.GetRecordIDLength();
		    // Delimited records are split on this single character; BreakUltraDataString uses only
		    // its first char.
		    DelimiterStr = 'ý'.ToString();
            LocalTemp = String.Empty;
			RecordsParsed = false;
		}

		/// <summary>
		/// A -1 from the first fill only means the whole file fit in one chunk, so it is mapped to
		/// success.
		/// </summary>
		public int Initialize(StreamReader sr, int lOffset, int lFileSize)
		{
			int nRetVal = -2;
			Reader = sr;
			if (sr != null)
			{
				nRetVal = FB.Initialize(sr, lOffset, lFileSize);
				if (nRetVal == -1)
				{
					nRetVal = 0;
				}
			}
			RecordsParsed = false;
			// Cleared per file so the first sticky record of the new file becomes the master
			// sticky.
			MasterSticky = String.Empty;
			return nRetVal;
		}

        /// <summary>
        /// This function takes the internal document defined in the vendor class file
        /// and maps the actual document placing the fields in the right spots
        /// Relays which data format type is loaded in the system to call the right function.
        /// </summary>
		public void ParseDataFile()
		{
			// An unknown DataFormat parses nothing but still resets and marks the records parsed.
			switch (ExternalObject.DataFormat)
			{
				case CoreDynamicDocument.FORMAT_STANDARD:
					ParseDataFileStandard();
					break;
				case CoreDynamicDocument.FORMAT_ULTRADATA:
					ParseDataFileUltradata();
					break;
			}
			// Reset must run after all inserts: it moves repeatings gathered before any sticky
			// record under the first sticky and rewinds every list.
			Reset();
			RecordsParsed = true;
		}
		public long GetArchiveKeywords()
		{
			long nRetVal = -1;

			if (RecordsParsed)
			{
			}
			return nRetVal;
		}

		public long GetRecipientInfo(RecipientInfo recipInfo, object report = null)
		{
			return -1;
		}

        /// <summary>
        /// Gets the static statement objects from the most recent statement to the src state.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in static values.</param>
        /// <returns>A fieldValue objecet that keeps track of the position in the list for reading the elements.</returns>
		public StatementFieldValues GetStatic(string recordNumber) { return SOM.GetStaticSticky(recordNumber, (long)ExternalStatementObject.objectType.Hard); }
        /// <summary>
        /// Gets the sticky statement objects from the most recent statement to the src state.  These are transition aware.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in sticky values.</param>
        /// <param name="transition">A flag that tells the object manager to look into updating based on the old or new statement.</param>
        /// <returns>A set of sticky statement values that were found.</returns>
        public StatementFieldValues GetSticky(string recordNumber, bool transition) { return SOM.GetStaticSticky(recordNumber, (long)ExternalStatementObject.objectType.Sticky, transition); }
        /// <summary>
        /// Gets the sticky statement object at the current position without moving on.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in sticky values.</param>
        /// <returns>A set of sticky statement values that were found.</returns>
        public StatementFieldValues GetStickyCurrent(string recordNumber) { return SOM.GetStaticSticky(recordNumber, (long)ExternalStatementObject.objectType.Invalid, false); }
        /// <summary>
        /// Gets the next repeating statement object from the current sticky record.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in repeating values.</param>
        /// <returns>A set of repeating statement values that were found.</returns>
        public StatementFieldValues GetRepeating(string recordNumber) { return SOM.GetRepeating(recordNumber); }
        /// <summary>
        /// Gets the linked statement objects from the most recent statement to the src state.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in linked values.</param>
        /// <returns>A set of linked statement values that were found.</returns>
        public StatementFieldValues GetLinked(string recordNumber) { return SOM.GetStaticSticky(recordNumber, (long)ExternalStatementObject.objectType.Linked); }
        /// <summary>
        /// Forces the system to check for any pending transitions on the current document.
        /// </summary>
        public void CheckPendingTransition() { SOM.CheckPendingTransition(); }
        /// <summary>
        /// Forcesthe system to reset the inner repeating record lists based on the Object Managers current index.
        /// </summary>
        public void ResetThisRepeating() { SOM.ResetThisRepeating(); }
        /// <summary>
        /// Flags the system to let a class know if the entire list of sticky records on the document has been exhausted.
        /// </summary>
        /// <returns>True if the sticky list has been exhausted, false otherwise.</returns>
        public bool PeekStickyExhausted() { return SOM.PeekStickyExhausted(); }
        /// <summary>
        /// Saves the position in the document list.
        /// </summary>
        public void SavePosition() { SOM.SavePosition(); }
        /// <summary>
        /// Returns a list of all the repeating values in the system.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in repeating values.</param>
        /// <returns>A set of repeating statement values that were found.</returns>
        public StatementFieldValues GetAllRepeating(string recordNumber) { return SOM.GetAllRepeating(recordNumber); }
        /// <summary>
        /// Returns a list of all the sticky records on the document.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in sticky values.</param>
        /// <returns>A set of sticky statement values that were found.</returns>
        public StatementFieldValues GetAllSticky(string recordNumber) { return SOM.GetAllSticky(recordNumber); }
        /// <summary>
        /// Returns a list of all the Linked records in the system.
        /// </summary>
        /// <param name="recordNumber">The tag to look for to pull in linked values.</param>
        /// <returns>A set of linked statement values that were found.</returns>
        public StatementFieldValues GetAllLinked(string recordNumber) { return SOM.GetAllLinked(recordNumber); }
        /// <summary>
        /// Restores the current position on the document.
        /// </summary>
        public void RestorePosition() { SOM.RestorePosition(); }

        /// <summary>
        /// Reset the position on the document.
        /// </summary>
        public void Reset() { SOM.Reset(); }
        /// <summary>
        /// Updates the position on the document to the next sticky record in the list.
        /// </summary>
        public void NextStickyRecord() {  SOM.NextStickyRecord();  }
        /// <summary>
        /// Flags the system to to look at the next transition object in the list.
        /// </summary>
        public void LoopTransition() { SOM.LoopTransition(); }
        /// <summary>
        /// Pulls in the service and recip class.
        /// </summary>
		public bool GetClassOfService(string serviceRecord, long serviceStart, long serviceLength, ref string serviceClass, string recipRecord, long recipStart, long recipLength, ref string recipClass)
		{
		    // Reads forward from the current buffer position, so it consumes lines that
		    // ParseDataFile would otherwise see; both can't run on one Initialize.
		    bool bServiceFound = false;
		    recipClass = string.Empty;

		    // With an empty serviceRecord serviceClass keeps its passed-in value, which must not
		    // be null because of the Trim below.
		    if (serviceRecord.Length > 0)
		    {
		        switch (ExternalObject.DataFormat)
		        {
		            case CoreDynamicDocument.FORMAT_STANDARD:
		            {
		                string strRead = string.Empty;
		                while (GetStandardLine(ref strRead))
		                {
		                    string strRecordNumber = string.Empty;
		                    // Lines shorter than the record ID length are compared whole as their
		                    // record number.
		                    if (RecordNumberLength > strRead.Length)
		                    {
		                        strRecordNumber = strRead;
		                    }
		                    else
		                    {
		                        strRecordNumber = strRead.Substring(0, (int) RecordNumberLength);
		                    }
		                    if (strRecordNumber.CompareTo(serviceRecord) == 0)
		                    {
		                        int length = 0;
		                        // Positions are 1-based. A 20-character line with start 15 and
		                        // length 10 is clipped to 20 - 15 + 1 = 6 characters; a start past
		                        // the line end throws.
		                        if (serviceStart + serviceLength - 1 > strRead.Length)
		                        {
		                            length = strRead.Length - (int) serviceStart + 1;
		                        }
		                        else
		                        {
		                            length = (int) serviceLength;
		                        }
		                        serviceClass = strRead.Substring((int) serviceStart - 1, length);
		                        bServiceFound = true;
		                        // Keep reading after the service match only when a recipient
		                        // record was asked for and not yet found.
		                        if (!(recipClass.Length <= 0 && recipRecord.Length != 0))
		                        {
		                            break;
		                        }
		                    }
		                    // The same line may match both records, so the recipient check runs
		                    // even after a service match that did not break.
		                    if (strRecordNumber.CompareTo(recipRecord) != 0) continue;
		                    int len = 0;
		                    if (recipStart + recipLength - 1 > strRead.Length)
		                    {
		                        len = strRead.Length - (int) recipStart + 1;
		                    }
		                    else
		                    {
		                        len = (int) recipLength;
		                    }
		                    recipClass = strRead.Substring((int) recipStart - 1, len);
		                    if (bServiceFound)
		                    {
		                        break;
		                    }
		                }
		            }
		                break;
		            case CoreDynamicDocument.FORMAT_ULTRADATA:
		            {
		                string strRead = string.Empty;
		                int nFields = 0;
		                while (GetUltraDataLine(ref strRead))
		                {
		                    int nDelimiter = strRead.IndexOf(DelimiterStr);
		                    string strRecordNumber = nDelimiter < 0 ? strRead : strRead.Substring(0, nDelimiter);
		                    if (strRecordNumber.CompareTo(serviceRecord) == 0)
		                    {
		                        List<String> SubStrings = new List<string>();
		                        nFields = BreakUltraDataString(strRead, ref SubStrings);
		                        // serviceStart is a 1-based field number here, not a character
		                        // position; out-of-range values leave the service unfound.
		                        if (serviceStart > 0 && serviceStart <= nFields)
		                        {
		                            serviceClass = SubStrings[(int) serviceStart - 1];
		                            bServiceFound = true;
		                            if (!(recipClass.Length <= 0 && recipRecord.Length != 0))
		                            {
		                                break;
		                            }
		                        }
		                    }
		                    if (strRecordNumber.CompareTo(recipRecord) != 0) continue;
		                    List<String> subStrings = new List<string>();
		                    nFields = BreakUltraDataString(strRead, ref subStrings);
		                    if (recipStart <= 0 || recipStart > nFields) continue;
		                    recipClass = subStrings[(int) recipStart - 1];
		                    if (bServiceFound)
		                    {
		                        break;
		                    }
		                }
		            }
		                break;
		            default:
		                // Only reached for a non-empty serviceRecord with an unsupported format.
		                throw new ArgumentException();
		        }
		    }
		    // A null serviceClass passed in with no matching line throws here.
		    serviceClass = serviceClass.Trim();
		    recipClass = recipClass.Trim();
		    return bServiceFound;
		}

		/// <summary>
		/// Matches the master sticky ID case-insensitively; before any sticky is parsed
		/// MasterSticky is empty.
		/// </summary>
		public bool IsValidStickRecord(string recordID)
		{
			if (0 != MasterSticky.ToUpper().CompareTo(recordID.ToUpper()))
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Converts an ultradata string and creates substrings from the string.
        /// </summary>
        /// <param name="buffer">Buffer of all the characters from the read on an ultradata file.</param>
        /// <param name="array">The actual character buffer for the read.</param>
        /// <returns>At the end of the function, returns the number of substrings in the given instance of the string.</returns>
        private int BreakUltraDataString(string buffer, ref List<string> array)
        {
            // Each field is capped at 259 characters; a longer field stops the whole scan,
            // dropping the rest of the line.
            char[] string_buffer = new char[260];
            char delimChar = DelimiterStr[0];
            int CurrentString = 0;
            int cchar = 0;
            string ACString = buffer; //the transition from the old function is to convert to C# strings.  There were char arrays before.
            array.Clear();

            for (int nCchar = 0; nCchar < ACString.Length && cchar < 259; nCchar++)
            {
                if (ACString[nCchar] == delimChar)
                {
                    string_buffer[cchar] = '\0';
                    int n = Array.IndexOf(string_buffer, '\0');
                    string s = new string(string_buffer, 0, n < 0 ? string_buffer.Length : n);
                    // Empty fields between delimiters become a single space so later field indexes
                    // stay aligned.
                    if (s.Length > 0)
                    {
                        array.Add(s);
                    }
                    else
                    {
                        array.Add(" ");
                    }
                    string_buffer = new char[260];
                    cchar = 0;
                    ++CurrentString;
                }
                else
                {
                    string_buffer[cchar++] = ACString[nCchar];
                }

            }
            if (cchar > 0)
            {
                string_buffer[cchar] = '\0';
                int n = Array.IndexOf(string_buffer, '\0');
                string s = new string(string_buffer, 0, n < 0 ? string_buffer.Length : n);
                array.Add(s);
                ++CurrentString;
            }
            return CurrentString;
        }
        /// <summary>
        /// Attempts to read in a line from the Ultradata statement
        /// </summary>
        /// <param name="temp">Returns a string with the rest of the characters up to a new line.</param>
        /// <returns>Returns false if EOF has been reached.</returns>
        private bool GetUltraDataLine(ref string temp)
        {
            bool Retval = false;
            // Lines longer than 15000 characters are split, the remainder being read as the next
            // line.
            char[] MyChar = new char[15000];
            int i = 0;
            while ((i < MyChar.Length) && (FB.GetBufferChar(ref MyChar[i]) == 0))
            {
                // The '\n' is overwritten with '\0' so the string ends there; a '\r' before it is
                // kept.
                if ('\n' == MyChar[i])
                {
                    MyChar[i] = '\0';
                    break;
                }
                else
                {
                    i++;
                    // Returns false for an empty line as well as at EOF, so a blank line stops the
                    // parse loops that use this.
                    Retval = true;
                }
            }
            int n = Array.IndexOf(MyChar, '\0');
            string s = new string(MyChar, 0, n < 0 ? MyChar.Length : n);
            temp = s;

            return Retval;
        }
        /// <summary>
        /// Indexes through an record based statement and puts the fields in the tag lookup table for use in retrieving data.
        /// One of the methods for parsing the statement into the divider table - the otherways is fixed position.
        /// </summary>
        private void ParseDataFileUltradata()
        {
            string temp = string.Empty;
            StatementRepeatingRecord prev = null;
            long nLineCount = 0;
            while (GetUltraDataLine(ref temp))
            {
                nLineCount++;
                StatementRepeatingRecord rec = null;
                //parse the id from the string, always between
                int nDelimiter = temp.IndexOf(DelimiterStr);
                string sRecordNumber = nDelimiter < 0 ? temp : temp.Substring(0, nDelimiter);

                // Field 0 is the record ID, the text before the first delimiter.
                if (sRecordNumber.Length > 0)
                {
                    //make sure its one that we care about/can use
                    ExternalStatementObject baseobj = ExternalObject.GetObjectByID(sRecordNumber);
                    if (baseobj != null)
                    {
                        //make a new object and check continuation/transition rules
                        switch (baseobj.ObjectType)
                        {
                            case ExternalStatementObject.objectType.Repeating:
                                rec = new StatementRepeatingRecord();
                                break;
                            case ExternalStatementObject.objectType.Hard:
                                rec = new StatementStaticRecord();
                                break;
                            case ExternalStatementObject.objectType.Sticky:
                                // Only the first sticky record type seen becomes the master; other
                                // sticky types are skipped and rec stays null.
                                if (!MasterSticky.IsNullOrEmpty() && (MasterSticky.ToUpper().CompareTo(sRecordNumber.ToUpper()) != 0))
                                {
                                    break;
                                }
                                MasterSticky = sRecordNumber;
                                rec = new StatementStickyRecord();
                                break;
                            case ExternalStatementObject.objectType.Linked:
                                rec = new StatementLinkedRecord();
                                break;
                            default:
                                throw new ArgumentException();
                        }//end switch
                        if (rec != null)
                        {
                            List<string> subStrings = new List<string>();
                            rec.RecordNumber = sRecordNumber;
                            int nFields = BreakUltraDataString(temp, ref subStrings);
                            // Starts at 1 to skip the record ID; the field definition is looked up
                            // with the 1-based position index + 1.
                            for (int index = 1; index < nFields; index++)
                            {
                                //parse the values
                                //look up the field name for the 2nd division
                                StatementField fld = baseobj.FieldList.FindUltradataRecord(index + 1);
                                if (fld != null)
                                {
                                    //4/6/9 - should a vendor define a tag twice with different values, they all need to be added to the list
                                    //despite existing record #'s in the internal table.
                                    StatementObjectField objField = new StatementObjectField();
                                    objField.Initialize(subStrings[index], fld.FieldName, nLineCount, index);
                                    rec.FileValues.RecordFields.Add(objField);
                                }
                            }
                            // Records absorbed by the continuation rule are not inserted and do
                            // not become prev.
                            if (!baseobj.CheckContinuationRule(rec, prev))
                            {
                                SOM.Insert(rec);
                                prev = rec;
                            }
                        }
                    }//end if
                }//end if len>0
            }//end while 
        }

        /// <summary>
        /// Retrieves all characters up to a newline in a standard document and places them in a character buffer that is saved out as a string to the input reference parameter.
        /// </summary>
        /// <param name="temp">A buffer of characters</param>
        /// <returns>Returns false if EOF has been reached, true otherwise.</returns>
		private bool GetStandardLine(ref string temp)
        {
            bool Retval = false;
            char[] MyChar = new char[5000];
            int i = 0;
            // Caps a standard line at 5000 characters; a longer line continues as the next line.
            while ((i < 5000) && (FB.GetBufferChar(ref MyChar[i]) == 0))
            {
                if ('\n' == MyChar[i])
                {
                    MyChar[i] = '\0';

                    break;
                }
                else
                {
                    i++;
                    Retval = true;
                }
            }
            int n = Array.IndexOf(MyChar, '\0');
            string temp_str = new string(MyChar, 0, n < 0 ? MyChar.Length : n);
            temp = temp_str;

            return Retval;
        }
        /// <summary>
        /// Indexes through an break based statement and puts the fields in the tag lookup table for use in retrieving data.
        /// </summary>
		private void ParseDataFileStandard()
		{
			string temp = string.Empty;
			StatementRepeatingRecord prev = null;
            long nLineCount = 0;
			while (GetStandardLine(ref temp))
			{
                nLineCount++;
                //3/26/09 - All symbols that are meaningless on a statement that flood the parser (most often just blank space) are spotted here
                //this avoids having to do blanket checks for blank fields.  BUT if there's the chance that it's not blank space, just check again.
                temp = temp.TrimEnd(new char[] { ' ' });

				// A line shorter than RecordNumberLength is ignored entirely.
				if (temp.Length >= RecordNumberLength)
				{
					StatementRepeatingRecord rec = null;
					string record_number = temp.Substring(0, (int)RecordNumberLength);
					if (record_number.Length > 0)
					{
						ExternalStatementObject baseobj = ExternalObject.GetObjectByID(record_number);
						if (baseobj != null)
						{
							switch (baseobj.ObjectType)
							{
								case ExternalStatementObject.objectType.Repeating:
                                    rec = new StatementRepeatingRecord();
									break;
								case ExternalStatementObject.objectType.Hard:
									rec = new StatementStaticRecord();
									break;
								case ExternalStatementObject.objectType.Sticky:
									// Same master-sticky rule as the delimited parser: a second
									// sticky type is dropped.
									if (!MasterSticky.IsNullOrEmpty() && 0 != MasterSticky.ToUpper().CompareTo(record_number.ToUpper()))
									{
										break;
									}
									MasterSticky = record_number;
									rec = new StatementStickyRecord();
									break;
								case ExternalStatementObject.objectType.Linked:
									rec = new StatementLinkedRecord();
									break;
                                default:
                                    throw new ArgumentException();
							}
							if (rec != null)
							{
								rec.RecordNumber = record_number;
								for (int index = 0; index < baseobj.FieldList.ObjectSize; index++)
								{
									StatementField fld = baseobj.FieldList.GetAt(index);
									// Fields starting past the line end are omitted rather than
									// filled with empty text.
									if (fld != null && fld.RecordPosition <= temp.Length)
									{
                                        StatementObjectField objField = new StatementObjectField();
                                        //56380: if the line has less data than the start position, don't go all fulcrum business in a record outside its bounds
                                        int nLength = temp.Length >= (fld.RecordPosition - 1 + fld.RecordLength) ? (int)fld.RecordLength : (temp.Length - (int)(fld.RecordPosition - 1));
                                        objField.Initialize(temp.Substring((int)fld.RecordPosition - 1, nLength), fld.FieldName, nLineCount, fld.RecordPosition);
                                        //manual entry record numbers aren't supported, they'll be overriden before getting to the file
                                        //4/6/9 - should a vendor define a tag twice with different values, they all need to be added to the list
                                        //despite existing record #'s in the internal table.
                                        rec.FileValues.RecordFields.Add(objField);

									}
								}
								if (!baseobj.CheckContinuationRule(rec, prev))
								{
									SOM.Insert(rec);
									prev = rec;
								}
							}
						}
					}
				}
			}
		}
	}//end StatementParser

    /// <summary>
    /// This class holds a list of all the records in a statement.  The records can be added in order, but the
    /// list must be in consideration of many rules:  Statics appear first (priming records are the most important one),
    /// then stickies, then repeatings.  Each record may have continued and linked objects and most repeatings will have
    /// breaking and linked objects.
    /// </summary>
	public class StatementObjectManager
	{
		string MasterSticky;
		string LastRepeatingNumber;
		/// <summary>
		/// Collects repeating and linked records that arrive before any sticky record; Reset moves
		/// them under the first sticky.
		/// </summary>
		StatementRepeatingRecord InitialRepeating; //make sure there's a repeating in a statement with only 1 page
		StatementRepeatingRecordList StaticList;
		StatementRepeatingRecordList StickyList;
		StatementRepeatingRecord Current;
		StatementRepeatingRecord SaveCurrent;
		StatementRepeatingRecord SaveSticky;
		StatementRepeatingRecord SaveRepeatingInCurrent;
		bool OnInitialRepeating;
		bool AddedInitialRepeating;
		bool TrueStickyRecords; //protect against the case of a document entirely lacking a sticky record
		//ALL_STICKY objects need a bit more tracking to make sure that everything read properly, otherwise
		//a full file scan may allow 1 or more objects to be missed due to Continue/Break rules and the fact that
		//we need to both loop the entire level of statement and pieces of it as per 
		int AllStickyIndex;
		int AllLinkedIndex;
		string AllLinkedRecord; //so each field doesn't re-request the entire sticky list

		/// <summary>
		/// Set up the object lists
		/// </summary>
		public StatementObjectManager()
		{
			StaticList = new StatementRepeatingRecordList();
			StickyList = new StatementRepeatingRecordList();
			Current = new StatementRepeatingRecord();
			InitialRepeating = Current;
			LastRepeatingNumber = string.Empty;
			OnInitialRepeating = true;
			AddedInitialRepeating = false;
			TrueStickyRecords = false;
			AllStickyIndex = -1;
			AllLinkedIndex = -1;
			AllLinkedRecord = String.Empty;
			MasterSticky = String.Empty;
		}

		/// <summary>
		/// The record is added to the back of its list, but this function should
		/// be smart enough to keep a repeating's list of repeatings or a static's list of hards
		/// in order.  In no case will a repeating be added to a static/sticky list or vice versa!
		/// </summary>
		/// <param name="newRecord"></param>
		public void Insert(StatementRepeatingRecord newRecord)
		{
			// Repeatings and linked records attach to Current, so insert order decides which
			// sticky record owns them.
			long recType = newRecord.WhatAmI();
			switch (recType)
			{
				case (int)ExternalStatementObject.objectType.Repeating:
					bool EarlierRepeatingReached = false;
					StatementRepeatingRecordList current = Current.RepeatingRecordList;
					current.First();
					while (null != current.Current())
					{
						// Keeps each sticky's repeatings ordered by ordinal record number; equal
						// numbers stay in arrival order after earlier ones.
						if (newRecord.RecordNumber.CompareTo(current.Current().RecordNumber) < 0)
						{
							current.Insert(newRecord, true);
							EarlierRepeatingReached = true;
							break; //61518: if we didn't break, the repeating would just keep getting bumped down the list
						}
						else
						{
							current.Next();
						}
					}
					if (!EarlierRepeatingReached)
					{
						current.Insert(newRecord);
					}
					if (OnInitialRepeating)
					{
						AddedInitialRepeating = true; //got at least 1 repeating, reset it
					}
					break;
				case (int)ExternalStatementObject.objectType.Hard:
					StaticList.Insert(newRecord);
					break;
				case (int)ExternalStatementObject.objectType.Sticky:
					StickyList.Insert(newRecord);
					MasterSticky = newRecord.RecordNumber;
					TrueStickyRecords = true;
					// Every later repeating and linked record now belongs to this sticky until the
					// next one.
					Current = newRecord;
					OnInitialRepeating = false;
					break;
				case (int)ExternalStatementObject.objectType.Linked:
					// Current is never null while parsing, so linked records before any sticky go
					// to InitialRepeating.
					if (Current != null)
					{
						Current.AddLinked(newRecord);
					}
					break;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Force the lists away from being at any kind of EOF
		/// </summary>
		public void Reset()
		{
			if (AddedInitialRepeating)
			{
				StickyList.First();
				// Without a real sticky record an empty default sticky is added to hold the early
				// repeatings.
				if (StickyList.Current() == null) //add the default (empty) one
				{
					StatementStickyRecord _default = new StatementStickyRecord();
					StickyList.Insert(_default);
					StickyList.First();
				}
				Current = StickyList.Current();
				InitialRepeating.RepeatingRecordList.First();
				while (null != InitialRepeating.RepeatingRecordList.Current())
				{
					// Re-inserting through Insert keeps the repeating order rule under the first
					// sticky.
					Insert(InitialRepeating.RepeatingRecordList.Current());
					InitialRepeating.RepeatingRecordList.Next();
				}
				InitialRepeating.LinkedItemList.First();
				while (null != InitialRepeating.LinkedItemList.Current())
				{
					Insert(InitialRepeating.LinkedItemList.Current());
					InitialRepeating.LinkedItemList.Next();
				}
				// Cleared so a second Reset can't move the same records twice;
				// AddedInitialRepeating is also cleared below.
				InitialRepeating.ResetContent();
			}
			AddedInitialRepeating = false;
			OnInitialRepeating = false;
			//the initial repeating isn't inserted into the lists, but it should be treated like the first documents at this point.
			//any repeatings that don't fit under the sticky records fall before having any parent document, but shouldn't be lost.
			StickyList.First();
			while (StickyList.Current() != null)
			{
				StickyList.Current().RepeatingRecordList.First();
				StickyList.Next();
			}
			LastRepeatingNumber = string.Empty;
			StickyList.First(); //for GetAllSticky's call to RestorePosition
			StaticList.First();
			// Null Current makes the next lookup start from the first sticky record.
			Current = null;
		}

		/// <summary>
		/// Get the next static or sticky object from the lists
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public StatementFieldValues GetStaticSticky(string recordNumber, long nType, bool transition = false)
		{
			StatementFieldValues retVal = null;
			switch (nType)
			{
				case (int)ExternalStatementObject.objectType.Repeating:
					break;
				case (int)ExternalStatementObject.objectType.Sticky:
					// The stored record number must match exactly, though the master check ignores
					// case; an empty number matches the default sticky.
					if (null != StickyList && MasterSticky.ToUpper().CompareTo(recordNumber.ToUpper()) == 0 && StickyList.Current() != null &&
						(StickyList.Current().RecordNumber.IsNullOrEmpty() || StickyList.Current().RecordNumber.CompareTo(recordNumber) == 0))
					{
						retVal = StickyList.Current().FileValues;
						Current = StickyList.Current();
						Current.RepeatingRecordList.First();
						// With transition the sticky list moves on but Current stays on the
						// returned record.
						if (transition)
						{
							StickyList.Next();
						}
					}
					break;
				case (int)ExternalStatementObject.objectType.Hard:
					if (null != StaticList)
					{
						// Always searches from the start, so repeated calls return the first
						// matching static record.
						StaticList.First();
						while (null != StaticList.Current())
						{
							if (StaticList.Current().RecordNumber.CompareTo(recordNumber) == 0)
							{
								retVal = StaticList.Current().FileValues;
								break;
							}
							StaticList.Next();
						}
					}
					break;
				case (int)ExternalStatementObject.objectType.Linked:
					if (null == Current)
					{
						StickyList.First();
						Current = StickyList.Current();
					}
					retVal = Current != null ? Current.GetLinked(recordNumber) : null;
					break;
				case (int)ExternalStatementObject.objectType.Invalid:
					if (MasterSticky.ToUpper().CompareTo(recordNumber.ToUpper()) == 0)
					{
						if (null == Current)
						{
							StickyList.First();
							Current = StickyList.Current();
						}
						if (Current != null && (Current.RecordNumber.IsNullOrEmpty() || Current.RecordNumber.CompareTo(recordNumber) == 0))
						{
							retVal = Current.FileValues;
						}
					}
					break;
				default:
					throw new ArgumentException();
			}
			return retVal;
		}

		/// <summary>
		/// Get the next repeating object in the list
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public StatementFieldValues GetRepeating(string recordNumber)
		{
			StatementFieldValues retVal = null;
			if (null == Current)
			{
				StickyList.First();
				Current = StickyList.Current();
			}
			if (Current != null) //first sticky record in the list
			{
				StatementRepeatingRecordList repList = Current.RepeatingRecordList;
				// A new record number restarts the search from the list start; repeating the same
				// number steps to the next entry.
				if (LastRepeatingNumber.IsNullOrEmpty() || recordNumber.ToLower().CompareTo(LastRepeatingNumber.ToLower()) != 0)
				{
					repList.First();
					while (null != repList.Current())
					{
						if (recordNumber.ToLower().CompareTo(repList.Current().RecordNumber.ToLower()) == 0)
						{
							retVal = repList.Current().FileValues;
							LastRepeatingNumber = recordNumber;
							break;
						}
						repList.Next();
					}
					// Clears the remembered number when no match was found so the next call
					// searches from the start again.
					if (LastRepeatingNumber.ToLower().CompareTo(recordNumber.ToLower()) != 0)
					{
						LastRepeatingNumber = string.Empty;
					}
				}
				else
				{
					// Only the directly following entry is checked; a different record type
					// between matches ends the run.
					if (repList.Next() != null && repList.Current().RecordNumber.ToLower().CompareTo(recordNumber.ToLower()) == 0)
					{
						retVal = repList.Current().FileValues;
					}
					else
					{
						LastRepeatingNumber = string.Empty;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Force the list of sticky records to move to the next one - it's likely if you finished a repeating list without error
		/// </summary>
		public void CheckPendingTransition()
		{
			if (StickyList.Current() != null)
			{
				Current = StickyList.Current();
			}
		}

		/// <summary>
		/// Force the list of repeating objects in the current sticky record back to the start
		/// </summary>
		public void ResetThisRepeating()
		{
			if (null == Current)
			{
				StickyList.First();
				Current = StickyList.Current();
			}
			if (Current != null) //first sticky record in the list
			{
				Current.RepeatingRecordList.First();
			}
		}

		/// <summary>
		/// Get the status of the Sticky list - only condition to fully exhaust the current record
		/// Usually a caller is looking a small number of records ahead
		/// </summary>
		/// <returns></returns>
		public bool PeekStickyExhausted()
		{
			if (Current == null)
			{
				StickyList.First();
				Current = StickyList.Current();
				// With one sticky record or fewer the list is treated as exhausted on first peek.
				if (StickyList.GetLength() <= 1)
					return true;
				return false;
			}
			else
			{
				if (StickyList.Current() != null && TrueStickyRecords)
				{
					return false;
				}
				return true; //exhausted or off the end
			}
		}
		/// <summary>
		/// For sticky records with a single repeating - round 2 of GetAllRepeating
		/// </summary>
		public void LoopTransition()
		{
			StickyList.Next();
		}
		/// <summary>
		/// If no records have been read - go to first sticky record in the list, otherwise go to the next one
		/// </summary>
		public void NextStickyRecord()
		{
			if (null == Current)
			{
				StickyList.First();
				// Moves to the first sticky record when nothing has been read yet.
				Current = StickyList.Current();
			}
			else
			{
				Current = StickyList.Current();
			}
		}

		/// <summary>
		/// Save the current position in case an error needs to be handled - this is solely in the transitioned case
		/// </summary>
		public void SavePosition()
		{
			SaveCurrent = Current;
			SaveSticky = StickyList.Current();
			// The repeating position is saved by reference so RestorePosition can find the same
			// entry again.
			SaveRepeatingInCurrent = Current != null ? Current.RepeatingRecordList.Current() : null;
		}
		/// <summary>
		/// This is special kind of NEXT - it works based on everything left in the statement, 
		/// it spans transitions and finds anything that is still readable
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public StatementFieldValues GetAllRepeating(string recordNumber)
		{
			StatementFieldValues retVal = null;
			retVal = GetRepeating(recordNumber);
			while (retVal == null)
			{
				StickyList.Next();
				Current = StickyList.Current();
				if (Current == null)
				{
					return null;
				}
				retVal = GetRepeating(recordNumber);
			}
			return retVal;
		}

		/// <summary>
		/// Same as the previous, finds all sticky records with the provided number, but unrestricted
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public StatementFieldValues GetAllSticky(string recordNumber)
		{
			StatementFieldValues retVal = null;
			if (MasterSticky.ToUpper().CompareTo(recordNumber.ToUpper()) == 0)
			{
				if (AllStickyIndex == -1)
				{
					AllStickyIndex = 0; //this calls for a proper start if we intend to be here
				}

				// One record per call by index; a non-matching entry returns null while the index
				// still advances.
				if (AllStickyIndex < StickyList.GetLength())
				{
					//make sure you don't hit the default record at the end of the list
					//this assumes that it's at the end (because its way to hard to test otherwise) - but it was added to the end.
					if (StickyList.GetAt(AllStickyIndex).RecordNumber.CompareTo(recordNumber) == 0)
					{
						retVal = StickyList.GetAt(AllStickyIndex).FileValues;
					}
					AllStickyIndex++;
				}
				else
				{
					// Reaching the end returns null once and resets, so the next call starts from
					// index 0.
					AllStickyIndex = -1; //end of sticky list, leave
				}
			}
			return retVal;
		}
		/// <summary>
		/// Same as the above, finds all records with the given name as well as any it can see in the linked list
		/// </summary>
		/// <param name="recordNumber"></param>
		/// <returns></returns>
		public StatementFieldValues GetAllLinked(string recordNumber)
		{
			// A different record number or a finished scan restarts the scan at the first sticky.
			if (AllLinkedRecord.ToUpper().CompareTo(recordNumber.ToUpper()) != 0 || AllLinkedIndex == -1)
			{
				//starts over because a request for a new record from the outside is being looked at
				AllLinkedRecord = recordNumber;
				AllLinkedIndex = 0;
			}
			StatementFieldValues retVal = null;
			while (retVal == null && AllLinkedIndex < StickyList.GetLength())
			{
				retVal = StickyList.GetAt(AllLinkedIndex).GetLinked(recordNumber);
				AllLinkedIndex++;
			}
			if (retVal == null)
			{
				// After the last sticky has been scanned the next call starts over from the first.
				AllLinkedIndex = -1;
			}
			return retVal;
		}
		/// <summary>
		/// Restore the saved position
		/// </summary>
		public void RestorePosition()
		{
			//no need to search to insanely long statements, we must be at most 1 transition away.
			Current = SaveCurrent;
			// If the saved sticky is no longer in the list this leaves the list past its end.
			StickyList.First();
			while (StickyList.Current() != null)
			{
				if (ReferenceEquals(SaveSticky, StickyList.Current()))
				{
					break;
				}
				StickyList.Next();
			}
			if (Current != null)
			{
				Current.RepeatingRecordList.First();
				while (Current.RepeatingRecordList.Current() != null)
				{
					if (ReferenceEquals(Current.RepeatingRecordList.Current(), SaveRepeatingInCurrent))
					{
						break;
					}
					Current.RepeatingRecordList.Next();
				}
				//There are times when we're still not really in the document, which is okay.
				if (Current.RepeatingRecordList.Current() == null)
				{
					Current.RepeatingRecordList.First();
				}
			}
		}
	}//end StatementObjectManager

	/// <summary>
	/// Stores some information on a potential recipient that can be passed back to the system.
	/// The system has to be in control of this usually to make sure it can make decisions after
	/// examining the records, but this isn't neccessary.
	/// </summary>
	public struct RecipientInfo
	{
		#region variables
		public String CustomerName;
		public String EmailAddress;
		public String FaxNumber;
		public string StreetAddress1;
		public string StreetAddress2;
		public string StreetAddress3;
		public string ClassOfService;
		public string CustomerID;
		public string Institution;
		public string Password;
		public string CDRecipient;
		public string CDAddress;
		public string CDCityStateZip;
		public string CDStatementDate;
		#endregion

		/// <summary>
		/// Indexes are 1-based; 9 and 15 both set ClassOfService, and any other value throws.
		/// </summary>
		public void SetByIndex(int index, string value)
		{
			switch(index)
			{
				case 1:
					this.CustomerName = value;
					break;
				case 2:
					this.EmailAddress = value;
					break;
				case 3:
					this.FaxNumber = value;
					break;
				case 4:
					this.StreetAddress1 = value;
					break;
				case 5:
					this.StreetAddress2 = value;
					break;
				case 6:
					this.StreetAddress3 = value;
					break;
				case 7:
					this.CustomerID = value;
					break;
				case 8:
					this.Institution = value;
					break;
				case 9:
				case 15:
					this.ClassOfService = value;
					break;
				case 10:
					this.Password = value;
					break;
				case 11:
					this.CDRecipient = value;
					break;
				case 12:
					this.CDAddress = value;
					break;
				case 13:
					this.CDCityStateZip = value;
					break;
				case 14:
					this.CDStatementDate = value;
					break;
				default:
					throw new ArgumentException();
			}
		}
	};//end RecipientInfo
}
