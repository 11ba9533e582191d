/*
 * Holds tables of constant data loaded from a binary file into one shared ConstData instance. Load
 * reads, for each table, a header, a column schema and rows whose values are decoded by each
 * column's type, then registers the table by ID and by name. Rows keep their values by position
 * and resolve column names through their owning table, while tables index rows by the integer in
 * the first column. Missing tables, columns, rows and indexes yield null or the shared empty array
 * from the lookup methods, except GetValue<T>, which throws. A full ID packs table ID and row ID
 * as tableID * 100000 + rowID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UtilityLib
{
    /// <summary>
    /// Schema entry; Index is the column's position in the file, which is also the slot of its
    /// value in every row of the table.
    /// </summary>
    public class ConstDataColumn
    {
        public string ColumnName
        {
            get { return m_columnName; }
        }

        public ConstDataType DataType
        {
            get { return m_dataType; }
        }

        public int Index
        {
            get { return m_index; }
        }

        private string m_columnName;
        private ConstDataType m_dataType;
        private int m_index;

        public ConstDataColumn(string columnName, ConstDataType dataType, int index)
        {
            this.m_columnName = columnName;
            this.m_dataType = dataType;
            this.m_index = index;
        }
    }

    /// <summary>
    /// One record: values are stored in column order as boxed int, long, float or string, and name
    /// lookups go through Table, so Table must be set before GetValue(string) is called; Load sets
    /// it before adding values.
    /// </summary>
    public class ConstDataRow
    {
        /// <summary>
        /// Unboxes slot 0 as int, so the first column of every table must be Int; AddRow uses this
        /// value to key rows.
        /// </summary>
        public int ID { get { return (int)this.GetValue(0); } }
        public ConstDataTable Table
        {
            get { return m_table; }
            internal set { m_table = value; }
        }

        public object this[int index]
        {
            get { return this.GetValue(index); }
        }

        public object this[string columnName]
        {
            get { return this.GetValue(columnName); }
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public object GetValue(int index)
        {
            if (index >= 0 && index < m_values.Count)
                return m_values[index];
            return null;
        }
        public object GetValue(string columnName)
        {
            ConstDataColumn column = this.m_table.GetColumn(columnName);
            if (column != null)
                return this.GetValue(column.Index);
            return null;
        }

        /// <summary>
        /// Unlike the non-generic overload, this throws when the column is unknown, and T must
        /// match the stored boxed type, e.g. long for a BigInt column.
        /// </summary>
        public T GetValue<T>(string columnName)
        {
            ConstDataColumn column = this.m_table.GetColumn(columnName);
            if (column == null)
                throw new DirectoryNotFoundException();
            return (T)this.GetValue(column.Index);
        }


        /// <summary>
        /// Values must be appended in column order, since name lookups map a column to its
        /// position.
        /// </summary>
        internal void AddValue(object value)
        {
            m_values.Add(value);
        }

        private ConstDataTable m_table;

        private List<object> m_values = new List<object>();

    }

    /// <summary>
    /// Rows are kept both in load order, for index access and scans, and in a dictionary by ID;
    /// AddRow fills the two together.
    /// </summary>
    public class ConstDataTable
    {
        public static ConstDataRow[] EmptyRows { get { return ConstDataTable.m_emptyRows; } }

        /// <summary>
        /// Shared zero-length array returned on query misses so callers can iterate without null
        /// checks.
        /// </summary>
        private static readonly ConstDataRow[] m_emptyRows = new ConstDataRow[0];

        private string m_tableName;
        private int m_tableID;
        private int m_digitBase;
        private string m_refTableName;

        public string TableName
        {
            get { return m_tableName; }
        }

        public int TableID
        {
            get { return m_tableID; }
        }

        public int DigitBase
        {
            get { return m_digitBase; }
        }
        public string RefTableName
        {
            get { return m_refTableName; }
        }
        /// <summary>
        /// Resolved through the shared ConstData instance on each access; null when no table has
        /// that name.
        /// </summary>
        public ConstDataTable RefTable { get { return ConstData.Instance.GetTable(this.RefTableName); } }

        public int RowCount { get { return m_rows.Count; } }

        /// <summary>
        /// Returns a fresh copy on each call, so changing the array does not change the table.
        /// </summary>
        public ConstDataRow[] Rows { get { return m_rows.ToArray(); } }
        public ConstDataColumn[] Columns { get { return m_columns.Values.ToArray(); } }

        /// <summary>
        /// Keyed by row ID, not by position; GetRowByIndex gives access by position.
        /// </summary>
        public ConstDataRow this[int id] { get { return this.GetRowByID(id); } }


        private Dictionary<string, ConstDataColumn> m_columns = new Dictionary<string, ConstDataColumn>();
        private List<ConstDataRow> m_rows = new List<ConstDataRow>();
        private Dictionary<int, ConstDataRow> m_rowByIDs = new Dictionary<int, ConstDataRow>();

        public ConstDataTable(string tableName, int tableID, int digitBase, string refTableName)
        {
            this.m_tableName = tableName;
            this.m_tableID = tableID;
            this.m_digitBase = digitBase;
            this.m_refTableName = refTableName;
        }

        public ConstDataRow GetRowByID(int id)
        {
            ConstDataRow row = null;
            if (m_rowByIDs.TryGetValue(id, out row))
                return row;
            return null;
        }
        public ConstDataRow GetRowByIndex(int index)
        {
            if (index >= 0 && index < this.m_rows.Count)
                return this.m_rows[index];
            return null;
        }

        /// <summary>
        /// Last in load order, which is not necessarily the highest ID.
        /// </summary>
        public ConstDataRow GetLastRow()
        {
            if (this.m_rows.Count <= 0)
                return null;
            return this.m_rows[this.m_rows.Count - 1];
        }

        /// <summary>
        /// Linear scan in load order; value must be boxed as the column's exact type, since
        /// unboxing to another type throws InvalidCastException, e.g. passing 5 for a BigInt column
        /// fails while 5L matches.
        /// </summary>
        public ConstDataRow QueryFirstMatchedRow(string keyColumnName, object value)
        {
            if (string.IsNullOrEmpty(keyColumnName) || value == null)
                return null;
            // The n_ID column is answered from the ID dictionary instead of a scan, so value must
            // be a boxed int here.
            if (keyColumnName == "n_ID")
                return this.GetRowByID((int)value);
            ConstDataColumn column = this.GetColumn(keyColumnName);
            if (column == null)
                return null;
            foreach (ConstDataRow row in this.m_rows)
            {
                switch (column.DataType)
                {
                    case ConstDataType.Int:
                        if ((int)row[column.Index] == (int)value)
                            return row;
                        break;
                    case ConstDataType.BigInt:
                        if ((Int64)row[column.Index] == (Int64)value)
                            return row;
                        break;
                    case ConstDataType.Float:
                        // Float comparison is exact, so a value that differs in its last bit does
                        // not match.
                        if ((float)row[column.Index] == (float)value)
                            return row;
                        break;
                    case ConstDataType.String:
                        if ((string)row[column.Index] == (string)value)
                            return row;
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Same matching rules as QueryFirstMatchedRow, but collects every match in load order and
        /// has no n_ID shortcut.
        /// </summary>
        public ConstDataRow[] QueryMatchedRows(string keyColumnName, object value)
        {
            if (string.IsNullOrEmpty(keyColumnName) || value == null)
                return ConstDataTable.EmptyRows;
            ConstDataColumn column = this.GetColumn(keyColumnName);
            if (column == null)
                return ConstDataTable.EmptyRows;
            List<ConstDataRow> list = new List<ConstDataRow>();
            foreach (ConstDataRow row in this.m_rows)
            {
                switch (column.DataType)
                {
                    case ConstDataType.Int:
                        if ((int)row[column.Index] == (int)value)
                            list.Add(row);
                        break;
                    case ConstDataType.BigInt:
                        if ((Int64)row[column.Index] == (Int64)value)
                            list.Add(row);
                        break;
                    case ConstDataType.Float:
                        if ((float)row[column.Index] == (float)value)
                            list.Add(row);
                        break;
                    case ConstDataType.String:
                        if ((string)row[column.Index] == (string)value)
                            list.Add(row);
                        break;
                }
            }
            // A miss returns the shared empty array rather than a new one.
            if (list.Count > 0)
                return list.ToArray();
            return ConstDataTable.EmptyRows;
        }

        internal void AddColumn(ConstDataColumn column)
        {
            // Dictionary.Add throws ArgumentException on a repeated column name, which aborts
            // Load.
            m_columns.Add(column.ColumnName, column);
        }

        internal ConstDataColumn GetColumn(string name)
        {
            ConstDataColumn column = null;
            if (m_columns.TryGetValue(name, out column))
                return column;
            return null;
        }


        /// <summary>
        /// Rows whose ID is zero or negative, and rows repeating an existing ID, are dropped
        /// without error, so the first row with a given ID wins; e.g. rows with IDs 3, 3, 0 leave
        /// one row.
        /// </summary>
        internal void AddRow(ConstDataRow row)
        {
            if (row == null || row.ID <= 0)
                return;
            if (GetRowByID(row.ID) != null)
                return;
            this.m_rows.Add(row);
            this.m_rowByIDs.Add(row.ID, row);
        }

    }

    public enum ConstDataType
    {
        Int = 0,
        BigInt = 1,
        Float = 2,
        String = 3,
    }

    public class ConstData
    {
        /// <summary>
        /// A full ID splits as fullID / 100000 for the table and fullID % 100000 for the row, so
        /// only row IDs below 100000 can be reached this way.
        /// </summary>
        public const int RecordIDUpperValue = 100000;

        public static ConstData Instance
        {
            get { return ConstData.m_instance; }
        }
        public ConstDataTable[] Tables { get { return m_tablesByID.Values.ToArray(); } }

        public ConstDataTable this[int tableID] { get { return this.GetTable(tableID); } }
        public ConstDataTable this[string tableName] { get { return this.GetTable(tableName); } }

        /// <summary>
        /// Single process-wide store; Load adds into it and Clear empties both indexes.
        /// </summary>
        private static readonly ConstData m_instance = new ConstData();

        private Dictionary<int, ConstDataTable> m_tablesByID = new Dictionary<int, ConstDataTable>();
        private Dictionary<string, ConstDataTable> m_tablesByName = new Dictionary<string, ConstDataTable>();


        public void Clear()
        {
            this.m_tablesByID.Clear();
            this.m_tablesByName.Clear();
        }

        /// <summary>
        /// A missing file is ignored. Load does not clear existing tables, so loading a file whose
        /// table IDs or names are already present throws; call Clear first to reload.
        /// </summary>
        public void Load(string filePath)
        {
            if (!File.Exists(filePath))
                return;
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader stream2 = new BinaryReader(stream))
                {
                    // File layout: Int32 table count, then per table its name, Int32 ID, Int32
                    // digit base, reference table name, Int32 column count, column entries, Int32
                    // row count and the row values.
                    int num = stream2.ReadInt32();
                    for (int i = 0; i < num; i++)
                    {
                        string tableName = this.ReadString(stream2);
                        int tableID = stream2.ReadInt32();
                        int num2 = stream2.ReadInt32();
                        string refTableName = this.ReadString(stream2);
                        ConstDataTable table = new ConstDataTable(tableName, tableID, num2, refTableName);
                        int num3 = stream2.ReadInt32();
                        List<ConstDataColumn> list = new List<ConstDataColumn>();
                        for (int j = 0; j < num3; j++)
                        {
                            string columnName = this.ReadString(stream2);
                            ConstDataType dataType = (ConstDataType)stream2.ReadInt32();
                            // Index j ties the column to its slot in each row, matching the order
                            // in which row values are read below.
                            ConstDataColumn column2 = new ConstDataColumn(columnName, dataType, j);
                            // Two more Int32 values per column are read and discarded to keep the
                            // reader aligned with the next entry.
                            stream2.ReadInt32();
                            stream2.ReadInt32();
                            table.AddColumn(column2);
                            list.Add(column2);
                        }
                        int num4 = stream2.ReadInt32();
                        for (int k = 0; k < num4; k++)
                        {
                            ConstDataRow row = new ConstDataRow();
                            row.Table = table;
                            // Each row reads one value per column in schema order: Int takes 4
                            // bytes, BigInt 8, Float 4, and String a length-prefixed block.
                            foreach (ConstDataColumn column3 in list)
                            {
                                switch (column3.DataType)
                                {
                                    case ConstDataType.Int:
                                        row.AddValue(stream2.ReadInt32());
                                        break;

                                    case ConstDataType.BigInt:
                                        row.AddValue(stream2.ReadInt64());
                                        break;

                                    case ConstDataType.Float:
                                        row.AddValue(stream2.ReadSingle());
                                        break;

                                    case ConstDataType.String:
                                        row.AddValue(this.ReadString(stream2));
                                        break;
                                }
                            }
                            table.AddRow(row);
                        }
                        // The duplicate check runs only after the table's rows are read; tables
                        // registered earlier from the same file stay in place when it throws.
                        if (this.m_tablesByID.ContainsKey(table.TableID) || this.m_tablesByName.ContainsKey(table.TableName))
                        {
                            throw new InvalidDataException(string.Format("Duplicated Table ID={0}, Name={1}", table.TableID, table.TableName));
                        }
                        this.m_tablesByID.Add(table.TableID, table);
                        this.m_tablesByName.Add(table.TableName, table);
                    }
                }
            }
        }



        /// <summary>
        /// Returns 0 when the table name is unknown.
        /// </summary>
        public int GetTableID(string tableName)
        {
            ConstDataTable table = this.GetTable(tableName);
            if (table == null)
                return 0;
            return table.TableID;
        }


        public ConstDataTable GetTable(int tableID)
        {
            ConstDataTable table = null;
            if (this.m_tablesByID.TryGetValue(tableID, out table))
                return table;
            return null;
        }

        public ConstDataTable GetTable(string tableName)
        {
            ConstDataTable table = null;
            if (this.m_tablesByName.TryGetValue(tableName, out table))
                return table;
            return null;
        }

        public ConstDataTable GetTableByFullID(int fullID)
        {
            return GetTable(fullID / RecordIDUpperValue);
        }


        public ConstDataRow GetRow(int tableID, int id)
        {
            ConstDataTable table = this.GetTable(tableID);
            if (table == null)
                return null;
            return table.GetRowByID(id);
        }

        public ConstDataRow GetRow(string tableName, int id)
        {
            ConstDataTable table = this.GetTable(tableName);
            if (table == null)
                return null;
            return table.GetRowByID(id);
        }

        /// <summary>
        /// Example: 1200345 gives table 12 and row 345; any full ID below 100000 maps to table 0.
        /// </summary>
        public ConstDataRow GetRowByFullID(int fullID)
        {
            ConstDataTable table = GetTable(fullID / RecordIDUpperValue);
            if (table == null)
                return null;
            return table.GetRowByID(fullID % RecordIDUpperValue);
        }



        public ConstDataRow GetLastRow(string tableName)
        {
            ConstDataTable table = GetTable(tableName);
            if (table == null)
                return null;
            return table.GetLastRow();
        }

        public ConstDataRow GetLastRow(int tableID)
        {
            ConstDataTable table = GetTable(tableID);
            if (table == null)
                return null;
            return table.GetLastRow();
        }

        public ConstDataRow QueryFirstMatchedRow(int tableID, string keyColumnName, object value)
        {
            ConstDataTable table = GetTable(tableID);
            if (table != null)
                return table.QueryFirstMatchedRow(keyColumnName, value);
            return null;
        }

        public ConstDataRow QueryFirstMatchedRow(string tableName, string keyColumnName, object value)
        {
            ConstDataTable table = GetTable(tableName);
            if (table != null)
                return table.QueryFirstMatchedRow(keyColumnName, value);
            return null;
        }

        public ConstDataRow[] QueryMatchedRows(int tableID, string keyColumnName, object value)
        {
            ConstDataTable table = GetTable(tableID);
            if (table != null)
                return table.QueryMatchedRows(keyColumnName, value);
            return ConstDataTable.EmptyRows;
        }

        public ConstDataRow[] QueryMatchedRows(string tableName, string keyColumnName, object value)
        {
            ConstDataTable table = GetTable(tableName);
            if (table != null)
                return table.QueryMatchedRows(keyColumnName, value);
            return ConstDataTable.EmptyRows;
        }



        /// <summary>
        /// Strings are stored as an Int32 byte count followed by that many UTF-16 little-endian
        /// bytes, e.g. "AB" is the count 4 then 4 bytes; a count of 0 gives an empty string.
        /// </summary>
        private string ReadString(BinaryReader br)
        {
            int num = br.ReadInt32();
            string text = Encoding.Unicode.GetString(br.ReadBytes(num));
            return text;
        }
    }

}
