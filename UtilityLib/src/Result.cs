/*
 * Standard reply carrying an integer result code that defaults to 99999; a shared default instance
 * and its gzipped JSON bytes are built once for reuse.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace UtilityLib
{
    /// <summary>
    /// 標準回覆格式
    /// </summary>
    [Serializable]
    public class Result
    {
        private static readonly Result ms_emptyResult;
        private static readonly byte[] ms_emptyResultData;

        public static Result EmptyResult { get { return ms_emptyResult; } }
        public static byte[] EmptyResultData { get { return ms_emptyResultData; } }


        [JsonName("_r")]
        [DefaultValue(99999)]
        public int ResultValue = 99999;

        static Result()
        {
            ms_emptyResult = new Result();
            // Runs during type initialization, so StringBoxer and JsonWriter are called on first
            // use of Result.
            ms_emptyResultData = StringBoxer.Box(JsonFx.Json.JsonWriter.Serialize(ms_emptyResult));
        }
    }
}
