/*
 * Holds the settings shared by filter query creation requests: session, caching flag, base class
 * and object ids, per-address constraint lists, status match, sort suppression and construction
 * options. Every constructor sets every property, so a props object never starts with a null
 * constraint dictionary or null construction props. The overloads differ only in where the ids,
 * caching flag and constraints come from.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Unity;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Fake;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public abstract class CreateFilterQueryPropsBase : ICreateFilterQueryPropsBase
    {
        #region Properties

        public ISession Session { get; set; }
        public bool IsCacheable { get; set; }
        public long BaseClassId { get; set; }
        public long BaseObjectId { get; set; }
        public Dictionary<string, List<ConstraintModel>> DottedAddressConstraints { get; set; }
        public bool SuppressDefaultSort { get; set; }
        public ObjectStatus ActiveStatusMatch { get; set; }
        public IQueryConstructionProps QueryConstructionProps { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Defaults shared by all four constructors: ActiveStatusMatch is Any, default sorting
        /// stays on, construction props do not search formatted text, and both ids start at 0 with
        /// no constraints.
        /// </summary>
        protected CreateFilterQueryPropsBase(ISession session)
        {
            QueryConstructionProps = new QueryConstructionProps();
            ActiveStatusMatch = ObjectStatus.Any;
            SuppressDefaultSort = false;
            this.Session = session;
            this.BaseClassId = 0;
            this.BaseObjectId = 0;
            this.IsCacheable = false;
            this.DottedAddressConstraints = new Dictionary<string, List<ConstraintModel>>();
        }
        protected CreateFilterQueryPropsBase(ISession session, bool isCacheable)
        {
            QueryConstructionProps = new QueryConstructionProps();
            ActiveStatusMatch = ObjectStatus.Any;
            SuppressDefaultSort = false;
            this.Session = session;
            this.BaseClassId = 0;
            this.BaseObjectId = 0;
            this.IsCacheable = isCacheable;
            this.DottedAddressConstraints = new Dictionary<string, List<ConstraintModel>>();
        }
        protected CreateFilterQueryPropsBase(ISession session, long baseClassId, long baseObjectId, bool isCacheable)
        {
            QueryConstructionProps = new QueryConstructionProps();
            ActiveStatusMatch = ObjectStatus.Any;
            SuppressDefaultSort = false;
            this.Session = session;
            this.BaseClassId = baseClassId;
            this.BaseObjectId = baseObjectId;
            this.IsCacheable = isCacheable;
            this.DottedAddressConstraints = new Dictionary<string, List<ConstraintModel>>();
        }
        /// <summary>
        /// Takes the class id, object id and dotted-address constraints from the pseudo object. The
        /// dictionary is assigned as returned and not copied here, so constraints later added
        /// through DottedAddressConstraints go into the dictionary the pseudo object handed out.
        /// </summary>
        protected CreateFilterQueryPropsBase(ISession session, PseudoObjectModel pseudoObject, bool isCacheable)
        {
            QueryConstructionProps = new QueryConstructionProps();
            ActiveStatusMatch = ObjectStatus.Any;
            SuppressDefaultSort = false;
            this.Session = session;
            this.IsCacheable = isCacheable;
            if (pseudoObject != null)
            {
                this.DottedAddressConstraints = pseudoObject.DottedAddressToConstraints;
                this.BaseClassId = pseudoObject.ClassID;
                this.BaseObjectId = pseudoObject.ObjectID;
            }
            else
            {
                // With no pseudo object the ids keep the long default of 0, and an empty
                // dictionary is created as in the other constructors.
                this.DottedAddressConstraints = new Dictionary<string, List<ConstraintModel>>();
            }
        }
        #endregion
    }
}
