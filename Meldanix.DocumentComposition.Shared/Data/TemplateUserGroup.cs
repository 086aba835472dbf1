/*
 * Wraps a stored user-group-to-template record and reads and writes its template, privilege and
 * user-group columns directly.
 */
using FenteLor;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateUserGroup
    {
        internal readonly usergdctemplate _usergdctemplate;

        public TemplateUserGroup(usergdctemplate usergdctemplate)
        {
            _usergdctemplate = usergdctemplate;
        }
    
        /// <summary>
        /// Starts with a new, empty record, so all three values begin at that record's defaults.
        /// </summary>
        public TemplateUserGroup() : this(new usergdctemplate()) { }

        public long TemplateID
        {
            get { return _usergdctemplate.dctemplatenum; }
            set { _usergdctemplate.dctemplatenum = value; }
        }

        /// <summary>
        /// Changes made here, such as those from TemplateRights.Apply, go straight into the wrapped
        /// record.
        /// </summary>
        public long Privileges
        {
            get { return _usergdctemplate.dctemplateprivs; }
            set { _usergdctemplate.dctemplateprivs = value; }
        }

        public long UserGroupID
        {
            get { return _usergdctemplate.usergroupnum; }
            set { _usergdctemplate.usergroupnum = value; }
        }
    }
}
