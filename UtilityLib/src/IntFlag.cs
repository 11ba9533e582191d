/*
 * Wraps a 32-bit unsigned mask so single bits can be read and set by index, while JSON stores the
 * raw number under a short key.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace UtilityLib
{
    /// <summary>
    /// 可用正整數到32位元的位元數學布林值判斷來決定使用哪個位元為目標
    /// ex: 
    ///     xx.Flag = (1u << 2) 則xx.Get(2) == true
    /// </summary>
    public class IntFlag
    {
        [DefaultValue(0L)]
        [JsonName("flg")]
        public uint Flag;

        /// <summary>
        /// 取得或設定某個旗標
        /// </summary>
        [JsonIgnore]
        public bool this[int bitIndex]
        {
            get
            {
                // Indexes outside 0..31 read as false and writes to them are ignored; e.g. Flag =
                // 5 (binary 101) makes bits 0 and 2 true.
                return bitIndex >= 0 && bitIndex < 32 && ((1 << bitIndex) & Flag) != 0;
            }
            set
            {
                if (bitIndex >= 0 && bitIndex < 32)
                {
                    if (value == true)
                        Flag |= (1u << bitIndex);
                    else
                        Flag &= ~(1u << bitIndex);
                }
            }
        }

        /// <summary>
        /// 取得某個旗標
        /// </summary>
        public bool Get(int bitIndex)
        {
            return this[bitIndex];
        }

        /// <summary>
        /// 把某個旗標設為開啟
        /// </summary>
        public void Set(int bitIndex)
        {
            this[bitIndex] = true;
        }

        public void SetAll()
        {
            // Sets all 32 bits at once.
            this.Flag = ~0u;
        }

        public void Clear()
        {
            this.Flag = 0;
        }

        public bool Any()
        {
            return this.Flag != 0;
        }

    }
}
