/*
 * Holds view models for a distribution process and for its keywords. DistributionProcessViewModel
 * is built from a DistProcessModel or from raw values. Its ID, name, default marker and flag bits
 * are fixed at construction. Keyword list, display keyword, recipients and selection start null or
 * false and are assigned later. Equality is by ID, and comparison against an IDistributionProcess
 * rejects class-of-service entries, so a process and a class of service that share an ID are not
 * equal. DistProcessKeyword carries either a keyword definition or a name/value pair, and sorts by
 * sequence number.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Model.CustomerInformation;

namespace Meldanix.Applications.Web.Entity
{
    public class DistributionProcessViewModel : IDistributionProcess, IEquatable<IDistributionProcess>, IEquatable<DistributionProcessViewModel>
    {
        #region Private Members

        /// <summary>
        /// Static, so every instance reports DistributionProcess; ProcessClassViewModel.Equals
        /// reads this to reject process entries.
        /// </summary>
        private static readonly DistributionProcessType _type = DistributionProcessType.DistributionProcess;

        private long                                                     _id;
        private string                                                   _name;
        private bool                                                     _isDefault;
        /// <summary>
        /// Raw bit set read by UseClassOfService, UseDocTypeName and DoNotRenderNotifications
        /// through IsFlagSet.
        /// </summary>
        private long                                                     _flags;
        private List<DistProcessKeyword>                                 _keyTypes;
        private DistProcessKeyword                                       _displayKeyword;
        private List<StmtRecipientModel>                                 _recipients;
        private bool                                                     _isSelected;

        #endregion // Private Members

        #region Public Properties

        public long ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public bool                   IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
        }

        public long Flags
        {
            get { return _flags; }
        }

        public List<DistProcessKeyword> KeyTypes
        {
            get { return _keyTypes; }
            set { _keyTypes = value; }
        }

        public DistProcessKeyword DisplayKeyword
        {
            get { return _displayKeyword; }
            set { _displayKeyword = value; }
        }

        public bool UseClassOfService
        {
            get { return _flags.IsFlagSet(DistributionProcessFlags.UseClassOfService); }
        }

        public bool UseDocTypeName
        {
            get { return _flags.IsFlagSet(DistributionProcessFlags.UseDocTypeName); }
        }

        public bool DoNotRenderNotifications
        {
            get { return _flags.IsFlagSet(DistributionProcessFlags.DoNotRenderNotifications); }
        }

        public List<StmtRecipientModel> Recipients
        {
            get { return _recipients; }
            set { _recipients = value; }
        }

        public DistributionProcessType DistProcType
        {
            get { return _type; }
        }

        #endregion // Public Properties

        #region Constructors

        /// <summary>
        /// KeyTypes, DisplayKeyword and Recipients stay null until a caller assigns them, so
        /// readers must handle null.
        /// </summary>
        public DistributionProcessViewModel(long id, string name, bool isDefault, long flags)
        {
            _id        = id;
            _name      = name;
            _isDefault = isDefault;
            _flags     = flags;
            _recipients = null;
            _keyTypes = null;
            _displayKeyword = null;
            _isSelected = false;
        }

        /// <summary>
        /// model is dereferenced before the body runs, so a null model throws
        /// NullReferenceException.
        /// </summary>
        public DistributionProcessViewModel(DistProcessModel model)
            : this(model.ID, model.Name, model.IsDefault, model.Flags)
        { }
        #endregion // Constructors

        #region Interface Implementations

        public bool Equals(DistributionProcessViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            return ID.Equals(other.ID);
        }

        /// <summary>
        /// A ClassOfService entry is never equal, even with a matching ID, because the two kinds
        /// number their IDs separately in this model.
        /// </summary>
        public bool Equals(IDistributionProcess other)
        {
            if (other == null ||
                other.DistProcType == DistributionProcessType.ClassOfService)
            {
                return false;
            }

            return ID.Equals(other.ID);
        }

        #endregion // Interface Implementations
    }

    /// <summary>
    /// Each constructor fills a different subset of fields. The name/value form leaves KeyTypeNum,
    /// SeqNum and flags at 0 and DataType at its default. The definition form leaves Value null.
    /// </summary>
    public class DistProcessKeyword : IComparable<DistProcessKeyword>
    {
        private long _keyTypeNum;
        private Meldanix.Keywords.KeywordDataType _dataType;
        private string _name;
        private long _seqNum;
        private long _flags;
        private string _value;

        public long KeyTypeNum
        {
            get { return _keyTypeNum; }
        }

        public Meldanix.Keywords.KeywordDataType DataType
        {
            get
            {
                return _dataType;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public long SeqNum
        {
            get { return _seqNum; }
        }

        public long DistKeywordsFlags
        {
            get { return _flags; }
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }

		public DistProcessKeyword(string name, string value)
		{
			_name = name;
            _value = value;
		}

        public DistProcessKeyword(long keyTypeNum, Meldanix.Keywords.KeywordDataType dataType, string name, long seqNum, long distKeywordsFlags)
		{
			_keyTypeNum = keyTypeNum;
            _dataType = dataType;
			_name = name;
			_seqNum = seqNum;
            _flags = distKeywordsFlags;
		}

        /// <summary>
        /// True when the DisplayKeyword bit is set in the flags given to the definition
        /// constructor; always false for name/value instances.
        /// </summary>
        public bool IsDisplayKeyword()
        {
            return _flags.IsFlagSet(DistributionKeywordFlags.DisplayKeyword);
        }

        /// <summary>
        /// Orders ascending by SeqNum, so List.Sort puts keywords with SeqNum 1, 2, 3 in that
        /// order; a null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(DistProcessKeyword other)
        {
            return this.SeqNum.CompareTo(other.SeqNum);
        }
    }
}
