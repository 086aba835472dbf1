/*
 * Represents security keywords attached to a user or a user group. Each is backed by a seckeys
 * data row whose single seckeywordflag field packs three things: the operator in mask 0xFF, the
 * keyword type in 0xF00 and the advanced username bit in 0xF000. SecurityKeywordImpl holds the
 * shared logic: it lazily resolves the keyword type and Keyword from the session's data source,
 * and it matches values by wildcard regex or by plain string comparison. The user and group
 * subclasses map those members onto their own rows, and their internal Create methods feed the
 * public SecurityKeyword factories. SecurityKeyword is a delegating facade that also writes audit
 * entries, and SecurityKeywordList answers questions across these wrappers.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types.Emit;


namespace Meldanix.Core
{
    #region impl class

    /// <summary>
    /// Shared base for both principals. Subclasses supply the row mapping through the abstract
    /// members, and this class builds the Keyword, the wildcard regex and the comparison on top of
    /// them.
    /// </summary>
    public abstract class SecurityKeywordImpl<T> : DataObjectContainer<T>, ISecurityKeyword
        where T : DataObject, new()
    {
        /// <summary>
        /// Session used to reach the data source and to create keywords; it can be replaced later
        /// through Session or SessionObject.
        /// </summary>
        Session _session;
        /// <summary>
        /// _keyword, _keywordType and _wildCardRegex are caches filled on first access. The Keyword
        /// constructor fills the first two up front.
        /// </summary>
        Meldanix.Common.Core.Keywords.Keyword _keyword;
        IKeywordType _keywordType;
        System.Text.RegularExpressions.Regex _wildCardRegex;

        /// <summary>
        /// Marked obsolete with error set to true, so any source call to this constructor fails to
        /// compile.
        /// </summary>
        [Obsolete("Do not use", true)]
        public SecurityKeywordImpl()
        {
        }

        /// <summary>
        /// Wraps an existing row. The keyword type and Keyword are resolved later, on first access,
        /// from KeywordTypeID and keywordValue.
        /// </summary>
        internal SecurityKeywordImpl(Session session, T dObj)
        {
            _session = session;
            this.dataObject = dObj;
        }

        /// <summary>
        /// Used when building a new keyword. The given Keyword and its type are cached here, so the
        /// lazy lookups in KeywordType and Keyword never run for this instance.
        /// </summary>
        protected SecurityKeywordImpl(Session session, Keyword keyword)
        {
            _session = session;
            _keyword = keyword;
            _keywordType = keyword.KeywordType;
        }

        /// <summary>
        /// Stored text value of the keyword, read from the row by each subclass; Keyword feeds it
        /// into a newly created Keyword.
        /// </summary>
        protected abstract string keywordValue
        {
            get;
        }

        /// <summary>
        /// On first use, looks up the type by KeywordTypeID in the keyword type list of the
        /// session's data source and caches it. Throws ArgumentException when no type in that list
        /// has the ID.
        /// </summary>
        private IKeywordType KeywordType
        {
            get
            {
                if (_keywordType == null)
                {
                    KeywordTypeList keyTypes = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(_session.DataSourceName);
                    _keywordType = keyTypes.Find(this.KeywordTypeID);
                    if (_keywordType == null)
                    {
                        throw new ArgumentException("No KeywordType with ID: " + this.KeywordTypeID.ToString());
                    }
                }

                return _keywordType;
            }
        }

        /// <summary>
        /// Built on first access from the resolved keyword type and cached from then on.
        /// </summary>
        public Keyword Keyword
        {
            get
            {
                if (_keyword == null)
                {
                    _keyword = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(_session, (Meldanix.Common.Core.Keywords.KeywordType)this.KeywordType);

                    // Username keywords keep the freshly created Keyword with no value set here;
                    // their row holds only placeholder text.
                    if (!this.IsUserName)
                    {
                        // For masked string or float types, the stored value goes through the
                        // type's MaskedString: it is set in String format and read back in Masked
                        // format before becoming the normalized string. All other types take the
                        // stored value as is.
                        if (KeywordType.Masked && (KeywordType.DataType == KeywordDataType.String || KeywordType.DataType == KeywordDataType.Float))
                        {
                            var maskedString = (Common.Core.MaskedString)KeywordType.MaskedString;
                            maskedString.SetValue(keywordValue, Common.Core.MaskedString.Format.String);
                            _keyword.SetNormalizedString(maskedString.GetString(Common.Core.MaskedString.Format.Masked));
                        }
                        else
                        {
                            _keyword.SetNormalizedString(this.keywordValue);
                        }
                    }
                }
                return _keyword;
            }
        }

        public string KeywordTypeName
        {
            get { return this.KeywordType.Name; }
        }

        public abstract long KeywordTypeID
        {
            get;
        }

        /// <summary>
        /// Both subclasses keep the operator in the low byte (0xFF) of the row's flag field.
        /// </summary>
        public abstract SecurityKeywordOperator OperatorFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Both subclasses keep the type bits in the 0xF00 range of the same flag field.
        /// </summary>
        public abstract SecurityKeywordType TypeFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Both subclasses keep this bit in the 0xF000 range of the flag field; it decides whether
        /// Keyword gets a value.
        /// </summary>
        public abstract bool IsUserName
        {
            get;
            set;
        }

        public abstract long ObjectID
        {
            get;
        }

        public abstract SecurityKeywordPrincipal Principal
        {
            get;
        }

        /// <summary>
        /// Built on first access from the normalized string of Keyword at MAX_ASCII, and matching
        /// ignores case. When CoreUtility returns no pattern, the field stays null, so the pattern
        /// is requested again on every access and callers receive null.
        /// </summary>
        public System.Text.RegularExpressions.Regex WildCardRegex
        {
            get
            {
                if (_wildCardRegex == null)
                {
                    string regexPattern = CoreUtility.GetWildCardRegExPattern(Keyword.GetNormalizedString(Meldanix.Keywords.ForceSecurityMask.MAX_ASCII));
                    if (regexPattern != null)
                    {
                        _wildCardRegex = new System.Text.RegularExpressions.Regex(regexPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        _wildCardRegex = null;
                    }
                }

                return _wildCardRegex;
            }
        }

        /// <summary>
        /// Matches a candidate value against this keyword. With a wildcard regex it uses IsMatch;
        /// otherwise it compares with the normalized string at MAX_ASCII and ignores case unless
        /// the keyword type supports case-sensitive searching. Example: with no regex, a stored ABC
        /// and a candidate abc match only when SupportsCaseSensitiveSearching is false.
        /// </summary>
        public bool CompareTo(string keywordValue)
        {
            bool result = false;
            if (WildCardRegex == null)
            {
                if (String.Compare(Keyword.GetNormalizedString(Meldanix.Keywords.ForceSecurityMask.MAX_ASCII), keywordValue, !(KeywordType.SupportsCaseSensitiveSearching)) == 0)
                {
                    return true;
                }
            }
            else
            {
                result = WildCardRegex.IsMatch(keywordValue);
            }
            return result;
        }

        /// <summary>
        /// Untyped access to the same session field; a value that is not a Session is stored as
        /// null.
        /// </summary>
        public object SessionObject
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value as Session;
            }
        }

        public Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }

        /// <summary>
        /// MemberwiseClone makes the copy share the session and the cached Keyword, keyword type
        /// and regex with the original. Only the row is replaced, by the result of its own Clone,
        /// so later flag writes on the copy go to that row.
        /// </summary>
        public object Clone()
        {
            SecurityKeywordImpl<T> result = (SecurityKeywordImpl<T>)this.MemberwiseClone();
            result.dataObject = (T)this.dataObject.Clone();
            return result;
        }
    }
    #endregion

    #region public: SecurityKeywordUser

    /// <summary>
    /// Maps the base members onto a useraccountseckeys row: keytypenum, keyvaluechar, usernum and
    /// seckeywordflag.
    /// </summary>
    public class SecurityKeywordUser : SecurityKeywordImpl<useraccountseckeys>
    {
        [Obsolete("Do not use", true)]
        public SecurityKeywordUser()
        {
        }

        internal SecurityKeywordUser(Session session, useraccountseckeys uask)
            : base(session, uask)
        {
        }

        /// <summary>
        /// Builds a keyword without an owner: usernum is not assigned, the type bits get the
        /// default value and the operator is Equal.
        /// </summary>
        protected SecurityKeywordUser(Session session, Keyword keyword)
            : base(session, keyword)
        {
            dataObject.keytypenum = keyword.KeywordType.ID;
            dataObject.keyvaluechar = keyword.GetLocalizedString();
            this.TypeFlags = default(SecurityKeywordType);
            this.OperatorFlags = SecurityKeywordOperator.Equal;
        }

        /// <summary>
        /// Rejects a type for which IsFlagSet(0xF00) holds, the value the message calls All, before
        /// any field is written. The value is stored in the keyword's parameterless localized
        /// string form.
        /// </summary>
        protected SecurityKeywordUser(Session session, User user, Keyword keyword, SecurityKeywordType type, SecurityKeywordOperator op)
            : base(session, keyword)
        {
            if (((long)type).IsFlagSet(0xF00L))
            {
                throw new InvalidOperationException("Failed to create Security Keyword.  Invalid SecurityKeywordType of \"All\".");
            }

            dataObject.keytypenum = keyword.KeywordType.ID;
            dataObject.keyvaluechar = keyword.GetLocalizedString();
            dataObject.usernum = user.ID;
            this.TypeFlags = type;
            this.OperatorFlags = op;
        }

        /// <summary>
        /// Username variant: the base receives a Keyword freshly created from the type, with no
        /// value. Construction fails unless secFlag carries UserName and the type passes the same
        /// All check. keyvaluechar gets fixed placeholder text instead of a real value.
        /// </summary>
        protected SecurityKeywordUser(Session session, User user, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op, SecurityKeywordAdvanced secFlag)
            : base(session, Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(session, keywordType))
        {
            if (!((long)secFlag).IsFlagSet((long)SecurityKeywordAdvanced.UserName))
            {
                throw new InvalidOperationException("Failed to create Username Security Keyword due to missing UserName flag.");
            }
            
            if (((long)type).IsFlagSet(0xF00L))
            {
                throw new InvalidOperationException("Failed to create Security Keyword.  Invalid SecurityKeywordType of \"All\".");
            }

            dataObject.keytypenum = keywordType.ID;
            dataObject.keyvaluechar = "<< USERNAME >>";
            dataObject.usernum = user.ID;
            // Assigned before TypeFlags and OperatorFlags because those setters only OR bits into
            // this field; assigning it afterwards would erase them.
            dataObject.seckeywordflag = (long)secFlag;
            this.TypeFlags = type;
            this.OperatorFlags = op;
        }

        protected override string keywordValue
        {
            get
            {
                return dataObject.keyvaluechar;
            }
        }

        public override long KeywordTypeID
        {
            get
            {
                return dataObject.keytypenum;
            }
        }

        /// <summary>
        /// Reads the low byte of seckeywordflag. The setter ORs the masked value in and never
        /// clears bits, so a second write merges with the first: writing 0x01 and then 0x02 reads
        /// back as 0x03.
        /// </summary>
        public override SecurityKeywordOperator OperatorFlags
        {
            get
            {
                return (SecurityKeywordOperator)(0xFFL & dataObject.seckeywordflag);
            }
            set
            {
                dataObject.seckeywordflag |= (0xFFL & ((long)value));
            }
        }

        /// <summary>
        /// Reads bits 0xF00. For a flag field of 0x1203 this returns 0x200, while OperatorFlags
        /// returns 0x03. The setter ORs in the same way as OperatorFlags.
        /// </summary>
        public override SecurityKeywordType TypeFlags
        {
            get
            {
                return (SecurityKeywordType)(0xF00L & dataObject.seckeywordflag);
            }
            set
            {
                dataObject.seckeywordflag |= (0xF00L & ((long)value));
            }
        }

        /// <summary>
        /// Checks the UserName bit within the 0xF000 range. Setting true ORs the bit in; setting
        /// false ORs in zero and so leaves an existing bit set.
        /// </summary>
        public override bool IsUserName {
            get
            {
                return (0xF000L & dataObject.seckeywordflag).IsFlagSet(SecurityKeywordAdvanced.UserName);
            }

            set
            {
                long valueFlag = 0;
                if (value)
                {
                    valueFlag = (long)SecurityKeywordAdvanced.UserName;
                }
                dataObject.seckeywordflag |= (0xF000L & valueFlag);
            }
        }

        /// <summary>
        /// The usernum of the row, meaning the ID of the owning user.
        /// </summary>
        public override long ObjectID
        {
            get
            {
                return dataObject.usernum;
            }
        }

        public override SecurityKeywordPrincipal Principal
        {
            get
            {
                return SecurityKeywordPrincipal.User;
            }
        }

        /// <summary>
        /// Shorthand that passes default type bits and the Equal operator.
        /// </summary>
        internal static SecurityKeyword Create(Session session, User user, Keyword keyword)
        {
            return SecurityKeywordUser.Create(session, user, keyword, default(SecurityKeywordType), SecurityKeywordOperator.Equal);
        }

        internal static SecurityKeyword Create(Session session, User user, Keyword keyword, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return new SecurityKeyword(new SecurityKeywordUser(session, user, keyword, type, op));
        }

        /// <summary>
        /// Checks the UserName bit here and again in the constructor. Without the bit, it throws an
        /// ArgumentException that names secflag.
        /// </summary>
        internal static SecurityKeyword Create(Session session, User user, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op, SecurityKeywordAdvanced secflag)
        {
            if (((long)secflag).IsFlagSet((long)SecurityKeywordAdvanced.UserName))
            {
                return new SecurityKeyword(new SecurityKeywordUser(session, user, keywordType, type, op, secflag));
            }

            throw new ArgumentException("Failed to create Username Security Keyword: invalid flag", nameof(secflag));
        }
    }
    #endregion

    #region public: SecurityKeywordUserGroup

    /// <summary>
    /// Same mapping as SecurityKeywordUser, but on a usergroupseckeys row with usergroupnum as the
    /// owner. Keyword values are stored through GetLocalizedString with ForceSecurityMask.UTF8
    /// rather than the parameterless form. Unlike in the user class, its row constructor is public.
    /// </summary>
    public class SecurityKeywordUserGroup : SecurityKeywordImpl<usergroupseckeys>
    {
        [Obsolete("Do not use", true)]
        public SecurityKeywordUserGroup()
        {
        }

        public SecurityKeywordUserGroup(Session session, usergroupseckeys ugsk)
            : base(session, ugsk)
        {
        }

        /// <summary>
        /// Owner-less form, as in the user class: usergroupnum is not assigned, the type is the
        /// default and the operator is Equal.
        /// </summary>
        protected SecurityKeywordUserGroup(Session session, Keyword keyword)
            : base(session, keyword)
        {
            dataObject.keytypenum = keyword.KeywordType.ID;
            dataObject.keyvaluechar = keyword.GetLocalizedString(ForceSecurityMask.UTF8);
            this.TypeFlags = default(SecurityKeywordType);
            this.OperatorFlags = SecurityKeywordOperator.Equal;
        }

        /// <summary>
        /// Same All check as the user constructor, run before any field is written.
        /// </summary>
        protected SecurityKeywordUserGroup(Session session, UserGroup usergroup, Keyword keyword, SecurityKeywordType type, SecurityKeywordOperator op)
            : base(session, keyword)
        {
            if (((long)type).IsFlagSet(0xF00L))
            {
                throw new InvalidOperationException("Failed to create Security Keyword.  Invalid SecurityKeywordType of \"All\".");
            }

            dataObject.keytypenum = keyword.KeywordType.ID;
            dataObject.keyvaluechar = keyword.GetLocalizedString(ForceSecurityMask.UTF8);
            dataObject.usergroupnum = usergroup.ID;
            this.TypeFlags = type;
            this.OperatorFlags = op;
        }

        /// <summary>
        /// Same UserName and All checks, and the same order of flag writes, as the user class's
        /// username constructor.
        /// </summary>
        protected SecurityKeywordUserGroup(Session session, UserGroup usergroup, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op, SecurityKeywordAdvanced secFlag)
            : base(session, Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(session, keywordType))
        {
            if (!((long)secFlag).IsFlagSet((long)SecurityKeywordAdvanced.UserName))
            {
                throw new InvalidOperationException("Failed to create Username Security Keyword due to missing UserName flag.");
            }

            if (((long)type).IsFlagSet(0xF00L))
            {
                throw new InvalidOperationException("Failed to create Security Keyword.  Invalid SecurityKeywordType of \"All\".");
            }

            dataObject.keytypenum = keywordType.ID;
            dataObject.keyvaluechar = "<< USERNAME >>";
            dataObject.usergroupnum = usergroup.ID;
            dataObject.seckeywordflag = (long)secFlag;
            this.TypeFlags = type;
            this.OperatorFlags = op;
        }

        protected override string keywordValue
        {
            get
            {
                return dataObject.keyvaluechar;
            }
        }

        public override long KeywordTypeID
        {
            get
            {
                return dataObject.keytypenum;
            }
        }

        /// <summary>
        /// Same 0xFF layout and OR-only setter as in the user class.
        /// </summary>
        public override SecurityKeywordOperator OperatorFlags
        {
            get
            {
                return (SecurityKeywordOperator)(0xFFL & dataObject.seckeywordflag);
            }
            set
            {
                dataObject.seckeywordflag |= (0xFFL & ((long)value));
            }
        }

        /// <summary>
        /// Same 0xF00 layout and OR-only setter as in the user class.
        /// </summary>
        public override SecurityKeywordType TypeFlags
        {
            get
            {
                return (SecurityKeywordType)(0xF00L & dataObject.seckeywordflag);
            }
            set
            {
                dataObject.seckeywordflag |= (0xF00L & (long)value);
            }
        }

        /// <summary>
        /// Same 0xF000 check; setting false does not clear an existing bit.
        /// </summary>
        public override bool IsUserName {
            get
            {
                return (0xF000L & dataObject.seckeywordflag).IsFlagSet(SecurityKeywordAdvanced.UserName);
            }

            set
            {
                long valueFlag = 0;
                if (value)
                {
                    valueFlag = (long)SecurityKeywordAdvanced.UserName;
                }
                dataObject.seckeywordflag |= (0xF000L & valueFlag);
            }
        }

        /// <summary>
        /// The usergroupnum of the row, meaning the ID of the owning group.
        /// </summary>
        public override long ObjectID
        {
            get {
                return dataObject.usergroupnum;
            }
        }

        public override SecurityKeywordPrincipal Principal
        {
            get {
                return SecurityKeywordPrincipal.UserGroup;
            }
        }

        internal static SecurityKeyword Create(Session session, UserGroup usergroup, Keyword keyword)
        {
            return SecurityKeywordUserGroup.Create(session, usergroup, keyword, default(SecurityKeywordType), SecurityKeywordOperator.Equal);
        }

        internal static SecurityKeyword Create(Session session, UserGroup usergroup, Keyword keyword, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return new SecurityKeyword(new SecurityKeywordUserGroup(session, usergroup, keyword, type, op));
        }

        /// <summary>
        /// The missing-flag error here carries the same longer message the constructor uses.
        /// </summary>
        internal static SecurityKeyword Create(Session session, UserGroup usergroup, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op, SecurityKeywordAdvanced secflag)
        {
            if (((long)secflag).IsFlagSet((long)SecurityKeywordAdvanced.UserName))
            {
                return new SecurityKeyword(new SecurityKeywordUserGroup(session, usergroup, keywordType, type, op, secflag));
            }

            throw new ArgumentException("Failed to create Username Security Keyword due to missing UserName flag.", nameof(secflag));
        }
    }
    #endregion

    #region public: SecurityKeyword
    /// <summary>
    /// Facade over one ISecurityKeyword of either principal, and every member delegates to the
    /// wrapped instance. It is serialized as a value with the fields marked ElementField: Value,
    /// KeywordTypeID and OperatorFlags.
    /// </summary>
    [ElementClass(ElementSerialization.AsValue)]
    public class SecurityKeyword : ISecurityKeyword
    {
        private ISecurityKeyword _secKey;

        [Obsolete("Do not use.", true)]
        public SecurityKeyword() { }

        internal SecurityKeyword(GenericDataObject gdo) { }

        /// <summary>
        /// Wrapping constructor used by the Create methods and by SecurityKeywordList.AddRange.
        /// </summary>
        internal SecurityKeyword(ISecurityKeyword seckey)
        {
            _secKey = seckey;
        }

        #region Factory methods
        /// <summary>
        /// Passes the UserName flag, so the username checks pass and the result holds placeholder
        /// text rather than a keyword value.
        /// </summary>
        public static SecurityKeyword CreateUsernameSecurityKeyword(Session session, User user, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return SecurityKeywordUser.Create(session, user, keywordType, type, op, SecurityKeywordAdvanced.UserName);
        }

        public static SecurityKeyword CreateUsernameSecurityKeyword(Session session, UserGroup usergroup, KeywordType keywordType, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return SecurityKeywordUserGroup.Create(session, usergroup, keywordType, type, op, SecurityKeywordAdvanced.UserName);
        }

        /// <summary>
        /// Regular keyword built from a Keyword value. A type that is All makes construction throw
        /// InvalidOperationException.
        /// </summary>
        public static SecurityKeyword CreateSecurityKeyword(Session session, User user, Keyword key, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return SecurityKeywordUser.Create(session, user, key, type, op);
        }

        public static SecurityKeyword CreateSecurityKeyword(Session session, UserGroup usergroup, Keyword key, SecurityKeywordType type, SecurityKeywordOperator op)
        {
            return SecurityKeywordUserGroup.Create(session, usergroup, key, type, op);
        }
        #endregion

        #region Auditing methods
        /// <summary>
        /// Writes one audit entry when the type is exactly Indexing (the index limit action) or
        /// exactly Retrieval (the security keyword action). Any other value, including a
        /// combination of bits, writes nothing.
        /// </summary>
        internal void LogAddingSecurityKeywordToUser(Session session, User user, SecurityKeywordType securityKeywordType, IKeywordType keyType)
        {
            switch (securityKeywordType)
            {
                case SecurityKeywordType.Indexing:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionAddedIndexLimitToUser>(session);
                        entry.User = user;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                case SecurityKeywordType.Retrieval:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionAddedSecurityKeywordToUser>(session);
                        entry.User = user;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Group counterpart of the method above, with the same exact-match switch.
        /// </summary>
        internal void LogAddingSecurityKeywordToUserGroup(Session session, UserGroup userGroup, SecurityKeywordType securityKeywordType, IKeywordType keyType)
        {
            switch (securityKeywordType)
            {
                case SecurityKeywordType.Indexing:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionAddedIndexLimitToUserGroup>(session);
                        entry.UserGroup = userGroup;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                case SecurityKeywordType.Retrieval:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionAddedSecurityKeywordToUserGroup>(session);
                        entry.UserGroup = userGroup;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Removal counterpart for users; same exact match on Indexing or Retrieval.
        /// </summary>
        internal void LogRemovingSecurityKeywordFromUser(Session session, User user, SecurityKeywordType securityKeywordType, IKeywordType keyType)
        {
            switch (securityKeywordType)
            {
                case SecurityKeywordType.Indexing:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionRemovedIndexLimitFromUser>(session);
                        entry.User = user;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                case SecurityKeywordType.Retrieval:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionRemovedSecurityKeywordFromUser>(session);
                        entry.User = user;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Removal counterpart for groups; other type values write nothing.
        /// </summary>
        internal void LogRemovingSecurityKeywordFromUserGroup(Session session, UserGroup userGroup, SecurityKeywordType securityKeywordType, IKeywordType keyType)
        {
            switch (securityKeywordType)
            {
                case SecurityKeywordType.Indexing:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionRemovedIndexLimitFromUserGroup>(session);
                        entry.UserGroup = userGroup;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                case SecurityKeywordType.Retrieval:
                    {
                        var entry = AuditEntry.NewEntry<ConfigActionRemovedSecurityKeywordFromUserGroup>(session);
                        entry.UserGroup = userGroup;
                        entry.KeywordType = keyType;
                        entry.Save();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        internal ISecurityKeyword WrappedKeyword => _secKey;

        public Keyword Keyword => _secKey.Keyword;

        /// <summary>
        /// Computed from the wrapped Keyword, not from the stored keyvaluechar. A username keyword
        /// therefore yields the string of its value-less created Keyword rather than the
        /// placeholder.
        /// </summary>
        [ElementField]
        public string Value => Keyword.GetLocalizedString();

        [ElementField]
        public long KeywordTypeID => _secKey.KeywordTypeID;

        public string KeywordTypeName => _secKey.KeywordTypeName;

        [ElementField]
        public SecurityKeywordOperator OperatorFlags => _secKey.OperatorFlags;

        public SecurityKeywordType TypeFlags => _secKey.TypeFlags;

        public bool IsUserName => _secKey.IsUserName;

        public long ObjectID => _secKey.ObjectID;

        public SecurityKeywordPrincipal Principal => _secKey.Principal;

        public System.Text.RegularExpressions.Regex WildCardRegex => _secKey.WildCardRegex;

        public bool CompareTo(string keywordValue)
        {
            return _secKey.CompareTo(keywordValue);
        }

        /// <summary>
        /// Casts the wrapped keyword to ISessionState, so a wrapped type that does not implement it
        /// throws InvalidCastException.
        /// </summary>
        public object SessionObject
        {
            get
            {
                return ((ISessionState)_secKey).SessionObject;
            }
            set
            {
                ((ISessionState)_secKey).SessionObject = value;
            }
        }

        public Session Session
        {
            get
            {
                return _secKey.Session;
            }
            set
            {
                _secKey.Session = value;
            }
        }

        /// <summary>
        /// Loading goes to the wrapped keyword through a cast to IDataLoadable, with the same cast
        /// rule.
        /// </summary>
        public void Load(IDataObjectLoader loader)
        {
            ((IDataLoadable)_secKey).Load(loader);
        }

        /// <summary>
        /// Clones the wrapped keyword and wraps the copy in a new facade.
        /// </summary>
        public object Clone()
        {
            return new SecurityKeyword(_secKey.Clone() as ISecurityKeyword);
        }
    }
    #endregion

    #region public: SecurityKeywordList

    public class SecurityKeywordList: DataObjectList<SecurityKeyword>
    {
        /// <summary>
        /// True when the TypeFlags of any element equals Indexing exactly. A keyword whose type
        /// bits hold more than Indexing is not counted, and an empty list returns false.
        /// </summary>
        public bool ContainsIndexingSecurityKeywords
        {
            get
            {
                SecurityKeywordType type = SecurityKeywordType.Indexing;
                foreach (SecurityKeyword securityKey in this)
                {
                    if (securityKey.TypeFlags == type)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same exact comparison, made against Retrieval.
        /// </summary>
        public bool ContainsRetrievalSecurityKeywords
        {
            get
            {
                foreach (SecurityKeyword securityKey in this)
                {
                    if (securityKey.TypeFlags == SecurityKeywordType.Retrieval)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True when any element is a username keyword; false for an empty list.
        /// </summary>
        public bool ContainsUserNameSecurityKeywords
        {
            get
            {
                foreach (SecurityKeyword securityKey in this)
                {
                    if (securityKey.IsUserName)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The MemberwiseClone copy goes through cleanForClone and is then filled with a Clone of
        /// each element, so the copy holds its own wrappers rather than the original's.
        /// </summary>
        override public object Clone()
        {
            SecurityKeywordList cl = this.MemberwiseClone() as SecurityKeywordList;
            cl.cleanForClone();
            foreach (SecurityKeyword sec in this)
            {
                cl.Add((SecurityKeyword)sec.Clone());
            }
            return cl;
        }

        /// <summary>
        /// Throws, so the list cannot make elements itself; they enter only through Add or
        /// AddRange.
        /// </summary>
        protected override SecurityKeyword createObject(object tag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Wraps each item in a new SecurityKeyword. An item that is already a SecurityKeyword is
        /// wrapped again rather than added as is.
        /// </summary>
        public void AddRange<T>(IEnumerable<T> list) where T : ISecurityKeyword
        {
            foreach (var item in list)
            {
                Add(new SecurityKeyword(item));
            }
        }
    }
    #endregion
}
