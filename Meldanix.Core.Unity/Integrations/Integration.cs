/*
 * Holds one Integration as an immutable value: every field is readonly and set only in a
 * constructor. Changes are made by copying an instance into the nested Builder, overwriting
 * properties and building a new instance. Name, Description and IdentityName are never null after
 * either constructor, while Owner may be null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Meldanix.Core.Unity.Utilities;

namespace Meldanix.Core.Unity.Integrations
{
    [SuppressMessage("SonarQube", "S110", Scope = "type")]
    internal class Integration
    {
        /// <summary>
        /// In an instance made by the parameterless constructor, the id keeps its default value.
        /// </summary>
        private readonly LongId<Integration> _id;
        private readonly String _name;
        private readonly String _description;
        private readonly Statuses _status;
        private readonly DateTime _lastModifiedTime;
        private readonly UserInfo _owner;
        private readonly String _identityName;

        public LongId<Integration> Id =>
            _id;
        public String Name =>
            _name;
        public String Description =>
            _description;
        public Statuses Status =>
            _status;
        public DateTime LastModifiedTime =>
            _lastModifiedTime;
        public UserInfo Owner =>
            _owner;
        public String IdentityName =>
            _identityName;

        [SuppressMessage("SonarQube", "S107", Justification = "Builder has these")]
        public Integration()
        {
            _name = String.Empty;
            _description = String.Empty;
            _identityName = String.Empty;
        }

        private Integration(Builder builder)
        {
            _id = builder.Id;
            // Null strings from the builder become String.Empty, so readers never need a null
            // check on these three properties.
            _name = builder.Name ?? String.Empty;
            _description = builder.Description ?? String.Empty;
            _status = builder.Status;
            _lastModifiedTime = builder.LastModifiedTime;
            _owner = builder.Owner;
            _identityName = builder.IdentityName ?? String.Empty;
        }

        [SuppressMessage("SonarQube", "S110", Scope = "member")]
        public class Builder
        {
            public LongId<Integration> Id { get; set; }
            public String Name { get; set; }
            public String Description { get; set; }
            public Statuses Status { get; set; }
            public DateTime LastModifiedTime { get; set; }
            public UserInfo Owner { get; set; }
            public String IdentityName { get; set; }

            public Builder()
            {

            }

            /// <summary>
            /// Copies all seven properties so a caller can change one and build a modified copy; a
            /// null template throws NullReferenceException.
            /// </summary>
            public Builder(Integration template)
            {
                Id = template.Id;
                Name = template.Name;
                Description = template.Description;
                Status = template.Status;
                LastModifiedTime = template.LastModifiedTime;
                Owner = template.Owner;
                IdentityName = template.IdentityName;
            }

            public Integration Build()
            {
                return new Integration(this);
            }
        }

        /// <summary>
        /// The numeric values equal the status codes that both factories store in unityappinfo
        /// rows, with Unknown as 0.
        /// </summary>
        public enum Statuses
        {
            Unknown = 0,
            Disabled = 1,
            Activated = 2,
            Deactivated = 3,
        }

        public override String ToString()
        {
            // With Name "Sales" the result is Sales followed by the id text in parentheses; with
            // an empty Name, only the id text is returned.
            String idString = Id.ToString(CultureInfo.CurrentCulture);
            if (String.IsNullOrEmpty(Name))
            {
                return idString;
            }

            return String.Format(CultureInfo.CurrentCulture, "{0} ({1})", Name, idString);
        }
    }
}
