namespace Meldanix.Common.FinancialCloseManagement
{
    using System;

    /// <summary>
    /// A <see cref="ProcessGroup"/> is a set of like processes.
    /// </summary>
    public class ProcessGroup
    {
        /// <summary>
        /// The enumerated list of <see cref="ProcessGroup"/> <see cref="Type"/>s.
        /// </summary>
        public enum Type
        {
            /// <summary>Designates a month-end process.</summary>
            Close,

            /// <summary>Designates a Sarbanes-Oxley Act process.</summary>
            SOX,

            /// <summary>Designates a process for documents provided by auditors.</summary>
            PBC,

            /// <summary>
            /// Designates a generic <see cref="ProcessGroup"/> for activities that populate on a pre-defined calendar.
            /// These processes are typically run weekly, biweekly, semimonthly, or monthly.
            /// </summary>
            General_DefinedCalendar,

            /// <summary>
            /// Designates a generic <see cref="ProcessGroup"/> for activities that populate without the 
            /// bounds of a calendar (daily, weekly, monthly, everyday of the year, every day except for weekends).
            /// </summary>
            General_FlexibleCalendar
        }

        /// <summary>
        /// Translates a <see cref="Type"/> to a string literal.
        /// </summary>
        /// <param name="type">The process group type to convert to a literal.</param>
        /// <returns>The string literal of the given process group type.</returns>
        /// <exception cref="ApplicationException"><paramref name="type"/> is invalid.</exception>
        public static string GetLiteralFromType(Type type)
        {
            // The returned text is display wording and differs from the enum names, e.g. PBC gives
            // "Auditor Request".
            switch (type)
            {
                case Type.Close:
                    return "Close";
                case Type.SOX:
                    return "SOX/Compliance";
                case Type.PBC:
                    return "Auditor Request";
                case Type.General_DefinedCalendar:
                    return "General (Defined Calendar)";
                case Type.General_FlexibleCalendar:
                    return "General (Flexible Calendar)";
                default:
                    // Reached only for values cast from an integer outside the declared members,
                    // such as (Type)7.
                    throw new ApplicationException(String.Format("Invalid ProcessType encountered ({0}).", type));
            }
        }

        /// <summary>
        /// Describes the <see cref="Role"/> of a user to this group.
        /// </summary>
        [Flags]
        public enum Role
        {
            /// <summary>
            /// The user has no bound role in a particular group.  
            /// Generally this signifies that the user inherits permissions in accordance with the Security Hub.
            /// </summary>
            None = 0,

            /// <summary>
            /// The user is an owner of this particular Group.  Group owners typically get some expanded permissions.
            /// </summary>
            Owner = 0x1 << 0
        }
    }
}
