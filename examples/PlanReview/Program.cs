/*
 * Turns each tag=text argument into a standard comment and saves the whole list in one call. It
 * then prints each comment's ID, read back from the same objects that were passed to the save, and
 * deletes every comment but the first by those IDs. The connection string is registered under the
 * fixed name that the data access object is then created with.
 */
using System;
using System.Configuration;
using System.Linq;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Data.Database;

namespace PlanReview
{
    /// <summary>
    /// Does the plan review configuration's part for its standard comments: stores the comments
    /// given as tag=text, then deletes all of them but the first:
    /// PlanReview "connection string" &lt;tag=text&gt;...
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // At least one comment argument is needed, and each one must contain an equals sign,
            // so IndexOf below never returns -1.
            if (args.Length < 2 || args.Skip(1).Any(a => !a.Contains("=")))
            {
                Console.Error.WriteLine("usage: PlanReview \"connection string\" <tag=text>...");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Data.Oracle.OracleDatabaseProviderFactory.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            var comments = new PlanPredefinedCommentList();
            foreach (string argument in args.Skip(1))
            {
                int equals = argument.IndexOf('=');
                // The argument splits at its first equals sign: "urgent=Call back today" gives tag
                // "urgent" and text "Call back today", "a=b=c" gives tag "a" and text "b=c", and
                // "=x" gives an empty tag.
                comments.Add(new PlanPredefinedComment { Tag = argument.Substring(0, equals), Text = argument.Substring(equals + 1), DateCreated = DateTime.Now });
            }
            var planReview = new PlanReviewDataAccess(dataSource);
            planReview.AddPredefinedComments(comments);
            foreach (PlanPredefinedComment comment in comments)
            {
                Console.WriteLine("Standard comment " + comment.ID + ": " + comment.Tag + " = " + comment.Text);
            }
            // Skip(1) keeps the first comment. With a single comment argument the sequence is
            // empty, so no ID is named for deletion.
            planReview.DeletePredefinedComments(comments.Skip(1).Select(c => c.ID));
            Console.WriteLine("Deleted " + string.Join(", ", comments.Skip(1).Select(c => c.ID)) + "; kept " + comments[0].ID);
            return 0;
        }
    }
}
