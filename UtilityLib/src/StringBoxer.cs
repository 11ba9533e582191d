/*
 * Converts text to gzip-compressed UTF-8 bytes and back, with null or empty input mapping to a
 * shared zero-length array on the way in and to an empty string on the way out.
 */
using System.Linq;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

namespace UtilityLib
{
    public static class StringBoxer
    {
        private static readonly byte[] m_emptyData = new byte[0];

        public static byte[] EmptyData { get { return m_emptyData; } }

        public static byte[] Box(string text)
        {
            if (string.IsNullOrEmpty(text))
                return EmptyData;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            using (var ms = new MemoryStream(text.Length))
            {
                using (GZipOutputStream outputStream = new GZipOutputStream(ms))
                {
                    // Level 1 favours speed over compression ratio.
                    outputStream.SetLevel(1);
                    outputStream.Write(bytes, 0, bytes.Length);
                    // Closing writes the gzip trailer before the bytes are taken; ToArray still
                    // works on the closed MemoryStream.
                    outputStream.Close();
                }
                bytes = ms.ToArray();
            }
            return bytes;
        }

        public static string Unbox(byte[] data)
        {
            string text = string.Empty;
            if (data == null || data.Length == 0)
                return text;
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipInputStream gZipInputStream = new GZipInputStream(new MemoryStream(data, false)))
                {
                    int read = 0;
                    byte[] array = new byte[1024];
                    // Decompresses in 1024-byte chunks until Read returns 0, then decodes the
                    // whole buffer as UTF-8 at once so multi-byte characters are not split across
                    // chunks.
                    while ((read = gZipInputStream.Read(array, 0, array.Length)) != 0)
                    {
                        ms.Write(array, 0, read);
                    }
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
