using System;
using System.Reflection;
using UtilityLib;

/// <summary>
/// Turns a ConstData row into a row object of GameConst.cs / IAPSettingClass.cs: each public field
/// takes the value of the column with the same name. Fields without a column keep their default.
/// </summary>
public static class ConstDataParser
{
    /// <summary>
    /// A null row (missing ID) gives default(T), i.e. null for the row classes.
    /// </summary>
    public static T ParseRow<T>(ConstDataRow row)
    {
        if (row == null)
            return default(T);

        object data = Activator.CreateInstance<T>();
        foreach (ConstDataColumn column in row.Table.Columns)
        {
            FieldInfo field = typeof(T).GetField(column.ColumnName, BindingFlags.Public | BindingFlags.Instance);
            object value = row.GetValue(column.Index);
            if (field == null || value == null)
                continue;
            if (!field.FieldType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, field.FieldType);
            field.SetValue(data, value);
        }
        return (T)data;
    }
}
