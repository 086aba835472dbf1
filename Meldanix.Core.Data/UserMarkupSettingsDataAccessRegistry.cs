using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Access the ability to create instances of <see cref="IUserMarkupSettingsDataAccess"/> classes.
    /// </summary>
    public class UserMarkupSettingsDataAccessRegistry
    {

        /// <summary>
        /// A globally available instance of the <see cref="UserMarkupSettingsDataAccessRegistry"/> class for convenience outside of DI Containers.
        /// </summary>
        public static UserMarkupSettingsDataAccessRegistry Instance { get { return _instance.Value; } }

        /// <summary>
        /// The static instance of the <see cref="UserMarkupSettingsDataAccessRegistry"/> class.
        /// </summary>
        private static Lazy<UserMarkupSettingsDataAccessRegistry> _instance = new Lazy<UserMarkupSettingsDataAccessRegistry>(() => new UserMarkupSettingsDataAccessRegistry());

        /// <summary>
        /// Null until InitializeFactory runs, and GetService falls back to the default factory in
        /// that case.
        /// </summary>
        IUserMarkupSettingsDataAccessFactory _factory;

        private UserMarkupSettingsDataAccessRegistry() { }

        /// <summary>
        /// Initializes the <see cref="IUserMarkupSettingsDataAccess"/> factory.
        /// </summary>
        /// <param name="factory">An instance of an <see cref="IUserMarkupSettingsDataAccessFactory"/> class to use</param>
        public void InitializeFactory(IUserMarkupSettingsDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IUserMarkupSettingsDataAccessFactory GetService()
        {
            // With no factory configured, each call creates a new default factory.
            return _factory ?? new UserMarkupSettingsDataAccessFactory();
        }
    }

    /// <summary>
    /// A factory class that provides the ability to create instances of <see cref="UserMarkupSettingsDataAccess"/> classes.
    /// </summary>
    internal class UserMarkupSettingsDataAccessFactory : IUserMarkupSettingsDataAccessFactory
    {

        /// <inheritdoc />
        public IUserMarkupSettingsDataAccess Create(Session session)
        {
            return new UserMarkupSettingsDataAccess(session);
        }
    }

    /// <summary>
    /// Data access methods for the UserMarkupSettings
    /// </summary>
    public class UserMarkupSettingsDataAccess : DataAccessBase, IUserMarkupSettingsDataAccess
    {

        /// <summary>
        /// Supplies the user ID for every query, so the session must have a User set before any
        /// read or write.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Session to use</param>
        public UserMarkupSettingsDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Retrieves all markup settings for the user managed by this data access class.
        /// </summary>
        /// <returns>An collection of markup settings</returns>
        public UserMarkupSettingsList GetMarkupSettings()
        {
            // Returns all of the session user's markup rows, across every markup type.
            return _getSettingsForUser.ExecuteListAs<UserMarkupSettingsList>(this.NewDataOperation(), _session.User.ID);
        }
        
        /// <summary>
        /// Retrieves all markup settings for the user managed by this data access class.
        /// </summary>
        /// <param name="type"><see cref="ImageMarkupType"/> of settings</param>
        /// <returns>An collection of markup settings</returns>
        public UserMarkupSettings GetMarkupSettings(ImageMarkupType type)
        {
            // The user and markup type together select at most one row.
            return _getSettingsForUserAndMarkup.ExecuteAs<UserMarkupSettings>(this.NewDataOperation(), _session.User.ID, type);
        }

        /// <summary>
        /// Inserts or updates the matching markup settings
        /// </summary>
        /// <param name="settings">The user's markup settings</param>
        /// <returns>true is a new row inserted, otherwise updates.</returns>
        public bool InsertOrUpdate(UserMarkupSettings settings)
        {
            // The count query and the later update or insert share this one operation. No lock
            // holds between them, so two callers can both see a count of 0 and both insert.
            DataOperation op = this.NewDataOperation();
            // Goes by settings.UserID, not the session user, so a caller can write settings for
            // another user.
            if (_getCountForUserAndMarkup.Execute(op, settings.UserID, settings.MarkupType).GetSqlCount(FenteLor.usermarkupsettings.Columns.USERNUM).Value > 0)
            {
                // The filter is made of USERNUM, nested, plus MARKUPTYPE, which limits the update
                // to the row the count found.
                WhereClause where = new WhereClause();
                where.Add(usermarkupsettings.Columns.USERNUM, settings.UserID);
                WhereClause filter = new WhereClause();
                filter.Add(where);
                filter.Add(usermarkupsettings.Columns.MARKUPTYPE, (long)settings.MarkupType);
                // Returns false when the update touched no rows, for example if the row was
                // removed after the count.
                return op.Update(settings, filter) > 0;
            }
            else
                return op.Insert(settings);
        }

        /// <inheritdoc />
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        #region static querys
        private static Meldanix.Data.StaticQuery.IQuery _getSettingsForUser = Meldanix.Data.StaticQuery.Select.From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Counts rows for the user and markup type. Parameters bind in order: user ID, then markup
        /// type.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getCountForUserAndMarkup = Meldanix.Data.StaticQuery.Select.Columns(FunctionExtensions.SQLCountOf(usermarkupsettings.Columns.USERNUM)).From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.And.Column(usermarkupsettings.Columns.MARKUPTYPE).Equals.Value.EndQuery;
        private static Meldanix.Data.StaticQuery.IQuery _getSettingsForUserAndMarkup = Meldanix.Data.StaticQuery.Select.From<usermarkupsettings>().Where.Column(usermarkupsettings.Columns.USERNUM).Equals.Value.And.Column(usermarkupsettings.Columns.MARKUPTYPE).Equals.Value.EndQuery;
    #endregion
    }
}
