using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;

namespace Meldanix.Disconnected.Core
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class SettingsProvider<T> : IDisposable where T : DataContext
    {
        /// <summary>
        /// Static per closed type T, so every provider for the same T hands out this same lock
        /// through SyncLock.
        /// </summary>
        private static readonly object _synclock = new object();
        private SettingsDataContext<T> _context;
        private bool _isDisposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsProvider&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        internal SettingsProvider(T context)
        {
            _context = new SettingsDataContext<T>(context);
        }

        /// <summary>
        /// Gets the data context.
        /// </summary>
        /// <value>The data context.</value>
        protected SettingsDataContext<T> DataContext
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// Synchronization object
        /// </summary>
        /// <value>The object used to synchronize access to the settings.</value>
        [Browsable(false)]
        internal object SyncLock
        {
            get
            {
                return _synclock;
            }
        }

        private static class CompiledQueries
        {
            /// <summary>
            /// Compiled once per closed type T and reused for every name.
            /// </summary>
            public static readonly Func<SettingsDataContext<T>, string, Setting> QuerySetting = CompiledQuery.Compile((SettingsDataContext<T> context, string name) =>
                context.Settings.SingleOrDefault(setting => setting.Name == name));
        }

        protected static Setting GetSetting(SettingsDataContext<T> settingContext, string name, object defaultValue)
        {
            Setting setting = null;

            // Any exception from the query is swallowed and treated as "not found". That includes
            // SingleOrDefault finding more than one row with this name.
            try
            {
                setting = CompiledQueries.QuerySetting(settingContext, name);
            }
            catch
            {
            }
            finally
            {
                // Reading has a side effect: a missing setting is inserted with the default value
                // and submitted at once. Errors from this submit are not caught here.
                if (setting == null)
                {
                    setting = new Setting(name, defaultValue);
                    settingContext.Settings.InsertOnSubmit(setting);
                    settingContext.SubmitChanges();
                }
            }

            return setting;
        }

        protected static void SetSetting(SettingsDataContext<T> settingContext, string name, object value)
        {
            try
            {
                Setting setting = CompiledQueries.QuerySetting(settingContext, name);
                if (setting == null)
                {
                    setting = new Setting(name, value);
                    settingContext.Settings.InsertOnSubmit(setting);
                }
                else
                {
                    // The value is stored as invariant text, as the getters parse it. A null value
                    // is stored as an empty string.
                    setting.Value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                settingContext.SubmitChanges();
            }
            catch (ChangeConflictException ex)
            {
                Console.WriteLine(ex);
                // Conflicts are resolved by keeping this context's values over the database's,
                // then submitting again. A second failure propagates to the caller.
                foreach (ObjectChangeConflict occ in settingContext.ChangeConflicts)
                {
                    occ.Resolve(RefreshMode.KeepCurrentValues);
                }
                settingContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Clean up DataContext and its resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                // Only the settings context created in the constructor is disposed. The T context
                // passed in is left to its owner.
                if (disposing) _context.Dispose();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
