using System;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 常數資料: the tables of MWK_GAMEDATA.spk, read through UtilityLib.ConstData.
    /// </summary>
    public static class MWKConstData
    {
        /// <summary>
        /// The date that stands for "never" in every data class (1900/01/01 00:00:00).
        /// </summary>
        public static readonly DateTime EmptyDateTime = new DateTime(1900, 1, 1, 0, 0, 0);

        public static ConstData Reader { get { return ConstData.Instance; } }

        public static void Clear()
        {
            Reader.Clear();
        }

        /// <summary>
        /// Reads one column of row id in the named table; false when the table, the row or the column is missing.
        /// </summary>
        public static bool GetValue<T>(string tableName, int id, string columnName, out T value)
        {
            value = default(T);
            ConstDataRow row = Reader.GetRow(tableName, id);
            if (row == null)
                return false;
            object data = row[columnName];
            if (data == null)
                return false;
            value = (T)data;
            return true;
        }

        /// <summary>
        /// The n_VALUE_VARIABLE of the VARIABLE_INTEGER row whose s_NAME is name, or defaultValue when there is none.
        /// </summary>
        public static int GetIntVariable(string name, int defaultValue)
        {
            ConstDataRow row = Reader.QueryFirstMatchedRow("VARIABLE_INTEGER", "s_NAME", name);
            if (row == null || row["n_VALUE_VARIABLE"] == null)
                return defaultValue;
            return (int)row["n_VALUE_VARIABLE"];
        }
    }
}
