/*
 * Static string checks: a byte-length count and regular-expression tests for character sets,
 * mobile numbers and email addresses.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace UtilityLib
{
    public static class Utility
    {
        /// <summary>
        /// 計算字串長度
        /// </summary>
        public static int Text_Length(string Text)
        {
            // Counts bytes in the platform's default encoding, not characters, so the result
            // depends on the system and on non-ASCII content.
            return Encoding.Default.GetByteCount(Text);
        }
        /// <summary>
        /// 判斷是否為數字英文字串
        /// </summary>
        public static bool IsNatural_Number(string str)
        {
            return Regex.IsMatch(str, "^[A-Za-z0-9]+$");
        }

        /// <summary>
        /// 判斷是否為中文英文數字
        /// </summary>
        public static bool IsChain_Natural_Number(string str)
        {
            Regex reg1 = new Regex(@"^[A-Za-z0-9\u4e00-\u9fa5]+$");
            return reg1.IsMatch(str);
        }

        /// <summary>
        /// 是否是手機號碼
        /// </summary>
        public static bool IsMobilePhone(string str)
        {
            // Matches exactly 11 digits starting with 1.
            const string pat = @"^1\d{10}$";
            return Regex.IsMatch(str, pat);
        }

        /// <summary>
        /// 是否是email
        /// </summary>
        public static bool IsEmail(string str)
        {
            const string patter = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            return Regex.IsMatch(str, patter);
        }

        /// <summary>
        /// 是否是email或是手機號碼
        /// </summary>
        public static bool IsEmailOrMobile(string str)
        {
            // Tried as a mobile number first, then as an email address.
            return IsMobilePhone(str) || IsEmail(str);
        }   
    }
}
