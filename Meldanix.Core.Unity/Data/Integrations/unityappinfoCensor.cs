using System;
using System.Linq;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Unity.Data.Integrations
{
  /// <summary>
  /// Sanitizes <see cref="unityappinfo"/> column values before they are written to the datasource.
  /// <para>If this class is unable to recognize a <see cref="unityappinfo"/> column name, no censoring will be done.</para>
  /// </summary>
  internal class unityappinfoCensor
  {
    /// <summary>
    /// Sanitizes any dirty <see cref="unityappinfo"/> columns on the <paramref name="target"/> <see cref="unityappinfo"/> object.
    /// </summary>
    public void SanitizeDirtyColumns(unityappinfo target)
    {
      // A clean object has every column value checked, and a dirty one only its changed columns.
      var dirtyColumns = target.IsDirty
        ? target.GetDirtyColumns()
        : target.ColumnValues.Select(value => value.ColumnName);

      foreach (string columnName in dirtyColumns)
      {
        SanitizeColumn(target, columnName);
      }
    }

    /// <summary>
    /// Sanitizes the unityappinfo unityappnum column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose unityappnum column will be censored, if necesssary.</param>
    public void SanitizeUnityAppNum(unityappinfo target)
    {
      // A new row is always given 0 without being validated, because the database assigns the
      // number on insert.
      long value = target.IsNew ? 0L : target.unityappnum;

      if (!target.IsNew && !unityappinfoSchema.IsUnityAppNumValid(value, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.UNITYAPPNUM, description);
      else
        target.unityappnum = value;
    }

    /// <summary>
    /// Sanitizes the unityappinfo unityappname column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose unityappname column will be censored, if necesssary.</param>
    public void SanitizeUnityAppName(unityappinfo target)
    {
      // Null becomes empty before trimming and Unicode normalization, and the stored value is
      // replaced only if it passes validation.
      string value = (target.unityappname ?? string.Empty).Trim().Normalize();

      if (!unityappinfoSchema.IsUnityAppNameValid(value, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.UNITYAPPNAME, description);
      else
        target.unityappname = value;
    }

    /// <summary>
    /// Sanitizes the unityappinfo usernum column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose usernum column will be censored, if necesssary.</param>
    public void SanitizeUsernum(unityappinfo target)
    {
      if (!unityappinfoSchema.IsUsernumValid(target.usernum, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.USERNUM, description);
    }

    /// <summary>
    /// Sanitizes the unityappinfo lastmodified column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose lastmodified column will be censored, if necesssary.</param>
    public void SanitizeLastModified(unityappinfo target)
    {
      var value = target.lastmodified;
      // Treat a set value as UTC time.
      value = !BelviZaEmptyTime.IsBelviZaNull(value) ? DateTime.SpecifyKind(value, DateTimeKind.Utc) : value;

      if (!unityappinfoSchema.IsLastModifiedValid(value, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.LASTMODIFIED, description);
      else
      {
        // Make sure the datetime is in UTC.
        if (target.lastmodified.Kind != value.Kind)
          target.lastmodified = Meldanix.BelviZaEmptyTime.Value;
        target.lastmodified = value;
      }
    }

    /// <summary>
    /// Sanitizes the unityappinfo unityappdesc column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose unityappdesc column will be censored, if necesssary.</param>
    public void SanitizeUnityAppDesc(unityappinfo target)
    {
      string value = (target.unityappdesc ?? string.Empty).Trim().Normalize();

      if (!unityappinfoSchema.IsUnityAppDescValid(value, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.UNITYAPPDESC, description);
      else
        target.unityappdesc = value;
    }

    /// <summary>
    /// Sanitizes the unityappinfo unityappstatus column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose unityappstatus column will be censored, if necesssary.</param>
    public void SanitizeUnityAppStatus(unityappinfo target)
    {
      if (!unityappinfoSchema.IsUnityAppStatusValid(target.unityappstatus, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.UNITYAPPSTATUS, description);
    }

    /// <summary>
    /// Sanitizes the unityappinfo identityname column value as needed to prevent database errors.
    /// </summary>
    /// <param name="target">The <see cref="unityappinfo"/> object whose identityname column will be censored, if necesssary.</param>
    public void SanitizeIdentityName(unityappinfo target)
    {
      string value = (target.identityname ?? string.Empty).Trim().Normalize();

      if (!unityappinfoSchema.IsIdentityNameValid(value, out string description))
        throw CreateDatabaseValueException(target, unityappinfo.Columns.IDENTITYNAME, description);
      else
        target.identityname = value;
    }

    // Sanitize the column whose name is specified.
    private void SanitizeColumn(unityappinfo target, string name)
    {
      // Comparison is ordinal and case-sensitive. An unknown column name is ignored, not rejected.
      if (name.Equals(unityappinfo.Columns.UNITYAPPNUM, StringComparison.Ordinal))
        SanitizeUnityAppNum(target);
      else if (name.Equals(unityappinfo.Columns.UNITYAPPNAME, StringComparison.Ordinal))
        SanitizeUnityAppName(target);
      else if (name.Equals(unityappinfo.Columns.USERNUM, StringComparison.Ordinal))
        SanitizeUsernum(target);
      else if (name.Equals(unityappinfo.Columns.LASTMODIFIED, StringComparison.Ordinal))
        SanitizeLastModified(target);
      else if (name.Equals(unityappinfo.Columns.UNITYAPPDESC, StringComparison.Ordinal))
        SanitizeUnityAppDesc(target);
      else if (name.Equals(unityappinfo.Columns.UNITYAPPSTATUS, StringComparison.Ordinal))
        SanitizeUnityAppStatus(target);
      else if (name.Equals(unityappinfo.Columns.IDENTITYNAME, StringComparison.Ordinal))
        SanitizeIdentityName(target);
    }

    // Creates a formatted id for use in DatabaseValueExceptions.
    private static string GetFormattedId(unityappinfo row)
    {
      // A new row's ID may still be 0 here, and that 0 is what appears in the exception.
      return row.unityappnum.ToString(System.Globalization.CultureInfo.CurrentCulture);
    }

    // Creates and returns a DatabaseValueException class.
    private static Exception CreateDatabaseValueException(unityappinfo target, string columnName, string description)
    {
      string id = GetFormattedId(target);
      return new DatabaseValueException(unityappinfo.TableName, columnName, id, description);
    }
  };
}
