// Stand-in for the game's servers: turns the text tables data/tables/<ID>_<NAME>.tsv into the table file MWK_GAMEDATA.spk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UtilityLib;

namespace GameServer
{
    /// <summary>
    /// Writes the layout UtilityLib.ConstData.Load reads: int32 table count; per table: str name, int32 id,
    /// int32 digit base (100000), str ref table (""), int32 column count, per column str name, int32 type, int32 0,
    /// int32 0; int32 row count; the values in column order. str = int32 byte length + UTF-16LE bytes.
    /// A .tsv file: tab-separated, first line the column names, one row a line, blank lines skipped.
    /// A column's type comes from its name prefix: n_ Int, l_ BigInt, f_ Float, s_ String; a suffix
    /// ":Int", ":BigInt", ":Float" or ":String" overrides it (e.g. "n_VALUE_VARIABLE:Float") and is not
    /// part of the name. Empty cells are 0 or "".
    /// </summary>
    public static class SpkWriter
    {
        public const string FileName = "MWK_GAMEDATA.spk";

        public static byte[] Build(string tablesDir)
        {
            List<(int id, string name, string path)> files = new List<(int, string, string)>();
            foreach (string path in Directory.GetFiles(tablesDir, "*.tsv"))
            {
                string stem = Path.GetFileNameWithoutExtension(path);
                int cut = stem.IndexOf('_');
                if (cut <= 0 || !int.TryParse(stem.Substring(0, cut), out int id))
                    throw new InvalidDataException("table file name is not <ID>_<NAME>.tsv: " + path);
                files.Add((id, stem.Substring(cut + 1), path));
            }
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                w.Write(files.Count);
                foreach (var file in files.OrderBy(f => f.id))
                    WriteTable(w, file.id, file.name, file.path);
            }
            return stream.ToArray();
        }

        public static void Write(string tablesDir, string spkPath)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(spkPath));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(spkPath, Build(tablesDir));
        }

        static void WriteTable(BinaryWriter w, int id, string name, string path)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8).Where(l => l.Trim().Length > 0).ToArray();
            if (lines.Length == 0)
                throw new InvalidDataException("no header line: " + path);
            List<(string name, ConstDataType type)> columns = lines[0].Split('\t').Select(Column).ToList();
            if (columns[0].name != "n_ID" || columns[0].type != ConstDataType.Int)
                throw new InvalidDataException("column 0 must be n_ID: " + path);
            WriteString(w, name);
            w.Write(id);
            w.Write(ConstData.RecordIDUpperValue);
            WriteString(w, "");
            w.Write(columns.Count);
            foreach (var c in columns)
            {
                WriteString(w, c.name);
                w.Write((int)c.type);
                w.Write(0);
                w.Write(0);
            }
            w.Write(lines.Length - 1);
            for (int r = 1; r < lines.Length; r++)
            {
                string[] cells = lines[r].Split('\t');
                for (int c = 0; c < columns.Count; c++)
                {
                    string cell = c < cells.Length ? cells[c] : "";
                    try
                    {
                        WriteValue(w, columns[c].type, cell);
                    }
                    catch (FormatException)
                    {
                        throw new InvalidDataException(string.Format("{0} line {1}: {2} is not {3}: '{4}'", path, r + 1, columns[c].name, columns[c].type, cell));
                    }
                }
            }
        }

        static (string, ConstDataType) Column(string header)
        {
            header = header.Trim();
            int colon = header.IndexOf(':');
            if (colon > 0)
                return (header.Substring(0, colon), Enum.Parse<ConstDataType>(header.Substring(colon + 1), true));
            string prefix = header.Length > 2 ? header.Substring(0, 2) : "";
            switch (prefix)
            {
                case "n_": return (header, ConstDataType.Int);
                case "l_": return (header, ConstDataType.BigInt);
                case "f_": return (header, ConstDataType.Float);
                case "s_": return (header, ConstDataType.String);
                default: throw new InvalidDataException("column name has no type prefix (n_, l_, f_, s_): " + header);
            }
        }

        static void WriteValue(BinaryWriter w, ConstDataType type, string cell)
        {
            bool empty = cell.Length == 0;
            switch (type)
            {
                case ConstDataType.Int: w.Write(empty ? 0 : int.Parse(cell, CultureInfo.InvariantCulture)); break;
                case ConstDataType.BigInt: w.Write(empty ? 0L : long.Parse(cell, CultureInfo.InvariantCulture)); break;
                case ConstDataType.Float: w.Write(empty ? 0f : float.Parse(cell, CultureInfo.InvariantCulture)); break;
                default: WriteString(w, cell); break;
            }
        }

        static void WriteString(BinaryWriter w, string text)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text ?? "");
            w.Write(bytes.Length);
            w.Write(bytes);
        }
    }
}
