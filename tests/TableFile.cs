using System;
using System.IO;
using System.Text;
using UtilityLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Writes a table file in the layout ConstData.Load reads, for the tests' own small tables.</summary>
    public static class TableFile
    {
        public class Table
        {
            public string Name; public int ID; public string[] Columns; public ConstDataType[] Types; public object[][] Rows;
        }

        public static string Write(params Table[] tables)
        {
            string path = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N") + ".spk");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(tables.Length);
                foreach (Table t in tables)
                {
                    Str(w, t.Name); w.Write(t.ID); w.Write(100000); Str(w, "");
                    w.Write(t.Columns.Length);
                    for (int i = 0; i < t.Columns.Length; i++) { Str(w, t.Columns[i]); w.Write((int)t.Types[i]); w.Write(0); w.Write(0); }
                    w.Write(t.Rows.Length);
                    foreach (object[] row in t.Rows)
                        foreach (object v in row)
                            switch (v) { case int i: w.Write(i); break; case long l: w.Write(l); break; case float f: w.Write(f); break; default: Str(w, (string)v); break; }
                }
            }
            return path;
        }

        /// <summary>Loads the tables into the shared ConstData, replacing what was there.</summary>
        public static void Load(params Table[] tables)
        {
            string path = Write(tables);
            ConstData.Instance.Clear();
            ConstData.Instance.Load(path);
            File.Delete(path);
        }

        static void Str(BinaryWriter w, string s)
        {
            byte[] b = Encoding.Unicode.GetBytes(s);
            w.Write(b.Length); w.Write(b);
        }
    }
}
