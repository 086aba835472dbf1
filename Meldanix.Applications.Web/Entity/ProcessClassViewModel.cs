/*
 * View model for a class of service, built from a ProcessClassModel or from raw values. All values
 * are read-only after construction except Recipients and IsSelected. Equality is by ID and rejects
 * distribution-process entries, mirroring DistributionProcessViewModel, so the two kinds can share
 * one IDistributionProcess list without matching each other. GetHashCode mixes ID, DistProcessNum
 * and Institution.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Model.CustomerInformation;

namespace Meldanix.Applications.Web.Entity
{
    public class ProcessClassViewModel : IDistributionProcess, IEquatable<IDistributionProcess>, IEquatable<ProcessClassViewModel>
    {
        #region Private Members

        /// <summary>
        /// Static, so every instance reports ClassOfService; DistributionProcessViewModel.Equals
        /// reads this to reject these entries.
        /// </summary>
        private static readonly DistributionProcessType _type = DistributionProcessType.ClassOfService;

        private long                                                     _id;
        private string                                                   _name;
        private long                                                     _institution;
        private long                                                     _distProcessNum;
        private long                                                     _distributionFlags;
        private long                                                     _stmtDelivInfoNum;
        private long                                                     _statementNum;
        private long                                                     _stmtFormatNum;
        private string                                                   _externalClassName;
        private string                                                   _siteCode;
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

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public long Institution
        {
            get { return _institution; }
        }

        public long DistProcessNum
        {
            get { return _distProcessNum; }
        }

        public long DistributionFlags
        {
            get { return _distributionFlags; }
        }

        public long StmtDelivInfoNum
        {
            get { return _stmtDelivInfoNum; }
        }

        public long StmtFormatNum
        {
            get { return _stmtFormatNum; }
        }

        public string SiteCode
        {
            get { return _siteCode; }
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
        /// Recipients stays null until assigned, and IsSelected starts false.
        /// </summary>
        public ProcessClassViewModel(long id, string name, long institution, long distProcessNum, long distributionFlags, long stmtDelivInfoNum, long statementNum, long stmtFormatNum, string externalClassName, string siteCode)
        {
            _id = id;
            _name = name;
            _institution = institution;
            _distProcessNum = distProcessNum;
            _distributionFlags = distributionFlags;
            _stmtDelivInfoNum = stmtDelivInfoNum;
            _statementNum = statementNum;
            _stmtFormatNum = stmtFormatNum;
            _externalClassName = externalClassName;
            _siteCode = siteCode;
            _recipients = null;
            _isSelected = false;
        }

        /// <summary>
        /// model is dereferenced before the body runs, so a null model throws
        /// NullReferenceException.
        /// </summary>
        public ProcessClassViewModel(ProcessClassModel model)
            : this(model.ID, model.Name, model.Institution, model.DistProcessNum, model.DistributionFlags, model.StmtDelivInfoNum, model.StatementNum, model.StmtFormatNum, model.ExternalClassName, model.SiteCode)
        { }
        #endregion

        #region Interface Implementations

        public bool Equals(ProcessClassViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            return ID.Equals(other.ID);
        }

        /// <summary>
        /// A DistributionProcess entry is never equal, even with a matching ID.
        /// </summary>
        public bool Equals(IDistributionProcess other)
        {
            if (other == null ||
                other.DistProcType == DistributionProcessType.DistributionProcess)
            {
                return false;
            }

            return ID.Equals(other.ID);
        }

        /// <summary>
        /// Seed 347 and multiplier 73 combine three fields. For ID 1, DistProcessNum 2 and
        /// Institution 3 the steps are 25332, then 1849238, then 134994377. Large values overflow
        /// int and wrap unless the build checks arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 347;

            hash = (hash * 73) + ID.GetHashCode();
            hash = (hash * 73) + DistProcessNum.GetHashCode();
            hash = (hash * 73) + Institution.GetHashCode();

            return hash;
        }

        #endregion // Interface Implementations
    }
}
