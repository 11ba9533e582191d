using System;
using System.IO;
using System.Linq;
using UtilityLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The tests' own small tables, written as text tables and turned into a table file by the program's writer.</summary>
    public static class TableFile
    {
        public class Table
        {
            public string Name; public int ID; public string[] Columns; public object[][] Rows;
        }

        /// <summary>Loads the tables into the shared ConstData, replacing what was there.</summary>
        public static void Load(params Table[] tables)
        {
            string dir = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (Table t in tables)
                File.WriteAllLines(Path.Combine(dir, t.ID + "_" + t.Name + ".tsv"),
                    new[] { string.Join("\t", t.Columns) }.Concat(t.Rows.Select(r => string.Join("\t", r))));
            string spk = Path.Combine(dir, GameServer.SpkWriter.FileName);
            GameServer.SpkWriter.Write(dir, spk);
            ConstData.Instance.Clear();
            ConstData.Instance.Load(spk);
            Directory.Delete(dir, true);
        }
    }
}
