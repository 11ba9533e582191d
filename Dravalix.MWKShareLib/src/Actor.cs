/*
 * Holds a player's persistent state (currencies, energy, scores, level and experience, equipment
 * slots and an equipment history bit set), serialized to JSON under short keys, together with the
 * rules that change it. Energy is stored as a value plus a base time. The current value and the
 * countdown to the next point are derived from the full RecoveryEnergyTime periods elapsed and a
 * per-level cap in PLAYER_LV, and each energy change moves the base time. Currency changes run the
 * matching Check method first and return its code without touching state on failure. AddExp walks
 * the PLAYER_LV table, calling LevelUp and an optional callback for each level gained.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using JsonFx.Json;
using UtilityLib;
using Dravalix.MWKShareLib;

/// <summary>
/// 角色
/// </summary>
[Serializable]
public class Actor : BaseAttribute
{
    #region -- 複製的方法，需要 New一個新的到這邊 --
    /// <summary>
    /// Copies the base attributes first, then each Actor field listed below. When target is not an
    /// Actor, only the base part is copied and the method returns quietly. A new Actor field that
    /// is not added here keeps the target's old value after a copy.
    /// </summary>
    public override void CopyTo(BaseAttribute target)
    {
        base.CopyTo(target);

        Actor t = target as Actor;
        if (t == null)
            return;

        t.PID = this.PID;
        t.Gold = this.Gold;
        t.Gem = this.Gem;
        t.UseRoleID = this.UseRoleID;
        t.UsePetID = this.UsePetID;
        t.GainID = this.GainID;
        t.EnergyPoint = this.EnergyPoint;
        t.LastUpdateEPTime = this.LastUpdateEPTime;
        t.LastLoginTime = this.LastLoginTime;
        t.WeeklyHighScore = this.WeeklyHighScore;
        t.LastWeekHighScore = this.LastWeekHighScore;
        t.HighestScore = this.HighestScore;
        t.TotalBattleCount = this.TotalBattleCount;
        t.SysUniteCount = this.SysUniteCount;
        t.BattleWeeklyHighScore = this.BattleWeeklyHighScore;
        t.BattleHighestScore = this.BattleHighestScore;
        t.BattleTotalBattleCount = this.BattleTotalBattleCount;
        t.EquipTotalSpace = this.EquipTotalSpace;
        t.EquipInUseSpace = this.EquipInUseSpace;
        t.EquipPiece = this.EquipPiece;
        t.PrayPoint = this.PrayPoint;
        t.PrayCount = this.PrayCount;
        t.ReceiveActiveEquipRewardTime = this.ReceiveActiveEquipRewardTime;
        // The array is assigned by reference, so source and target share one record;
        // SetAllEquipRecord writes into that array in place, which changes both.
        t.AllEquipRecord = this.AllEquipRecord;
    }
    #endregion //- 複製的方法，需要 New一個新的到這邊 -

    #region -- Action Server only function --
    /// <summary>
    /// Raises the weekly and all-time bests independently, and a lower or equal score changes
    /// nothing; e.g. weekly 80, best 120 and new score 100 set weekly to 100 only.
    /// </summary>
    public void UpdateScore(int newScore)
    {
        if (newScore > this.WeeklyHighScore)
            this.WeeklyHighScore = newScore;

        if (newScore > this.HighestScore)
            this.HighestScore = newScore;
    }

    /// <summary>
    /// Same rule as UpdateScore, applied to the battle-power bests.
    /// </summary>
    public void UpdateBattleScore(int newScore)
    {
        if (newScore > this.BattleWeeklyHighScore)
            this.BattleWeeklyHighScore = newScore;

        if (newScore > this.BattleHighestScore)
            this.BattleHighestScore = newScore;
    }
    #endregion // -- Action Server only function --

    #region -- Game Server only function --
    /// <summary>
    /// Derives current energy without changing state: the stored value plus one point per full
    /// RecoveryEnergyTime period since LastUpdateEPTime, capped at the level's
    /// n_ENERGY_CUMULATIVE_MAX. Throws when the level has no row.
    /// </summary>
    public short GetRealEnergyPoint()
    {
        // 取得現在上限
        int EPMax = 0;
        if (MWKConstData.GetValue<int>("PLAYER_LV", (int)this.Level, "n_ENERGY_CUMULATIVE_MAX", out EPMax) == false)
        {
            string Message = string.Format("Get Actor EP Max Failed. Player Level = {0}.", this.Level);
            throw new Exception(Message);
        }

        if (this.EnergyPoint >= EPMax)
        {
            // A stored value already at or above the cap, for example one raised by
            // AddEnergyPoint, is returned as is instead of being cut down.
            return this.EnergyPoint;
        }

        // 取得恢復 EP 的時間週期
        int interval = MWKConstData.GetIntVariable("RecoveryEnergyTime", 5);
        
        // 取得上次恢復到現在的分鐘數
        TimeSpan diff = DateTime.Now - this.LastUpdateEPTime;
        double span = diff.TotalMinutes;

        // 算出過去了幾個循環
        int DayNight = (int)(span / interval);
        // E.g. cap 5, interval 5, stored 2: after 12 minutes DayNight is 2 and 4 is returned;
        // after 40 minutes DayNight is 8 and 5 is returned. Returning early here also keeps the
        // sum below twice the cap before the short cast.
        if (DayNight >= EPMax)
        {
            return (short)EPMax;
        }

        // 恢復 EP
        short ret = (short)(this.EnergyPoint + DayNight);

        // 上線
        return Math.Min(ret, (short)EPMax);
    }

    /// <summary>
    /// 取得體力回復倒數時間
    /// </summary>
    /// <param name="serverTime"></param>
    /// <returns></returns>
    public TimeSpan GetEnergyPointCountdown(DateTime serverTime)
    {
        // 取得現在上限
        int EPMax = 0;
        if (MWKConstData.GetValue<int>("PLAYER_LV", (int)this.Level, "n_ENERGY_CUMULATIVE_MAX", out EPMax) == false)
        {
            string Message = string.Format("Get Actor EP Max Failed. Player Level = {0}.", this.Level);
            throw new Exception(Message);
        }

        // 如果補滿就回傳空的時間
        if (this.GetRealEnergyPoint() >= EPMax)
        {
            // Zero means nothing is counting down, and DecrementEnergyPoint and AddEnergyPoint
            // rely on it to set the base time to now. The check uses DateTime.Now inside
            // GetRealEnergyPoint, while the countdown below uses serverTime.
            return TimeSpan.Zero;
        }

        // 取得恢復 EP 的時間週期
        int interval = MWKConstData.GetIntVariable("RecoveryEnergyTime", 5);

        // 一個體力恢復時間的時間段
        TimeSpan OneRecoveryTimeSpan = new TimeSpan(0, interval, 0);

        // 上次 EP 更新時間至今的時間
        TimeSpan diff = serverTime - this.LastUpdateEPTime;

        // 取得上次恢復到現在的分鐘數
        double span = diff.TotalMinutes;

        // 還剩幾分鐘
        int LeftMin = (int)(span % interval);

        // 剩餘時間
        TimeSpan LeftDiff = new TimeSpan(0, LeftMin, diff.Seconds);

        // E.g. interval 5, 12 minutes 30 seconds elapsed: LeftMin is (int)(12.5 % 5) = 2, LeftDiff
        // is 2:30, and 2:30 is left until the next point. diff.Seconds is the seconds part of the
        // elapsed time, not its total.
        return (OneRecoveryTimeSpan - LeftDiff);
    }

    /// <summary>
    /// Spends energy against the real value, so pending recovery is folded in before the
    /// subtraction. When the real value is 0 or less, it returns 0 and changes nothing, including
    /// the base time.
    /// </summary>
    public short DecrementEnergyPoint(short value)
    {
        short result = this.GetRealEnergyPoint();
        if (result <= 0)
        {
            return 0;
        }
        // The new stored value is written before the countdown below is read, so that countdown is
        // computed from this value and the old base time.
        this.EnergyPoint = (short)(result - value);
        // Moves the recovery base time back by the part of the current period already gone (the
        // period less its countdown; none when nothing is counting down), so later recovery is
        // counted from this new base.
        TimeSpan left = this.GetEnergyPointCountdown(DateTime.Now);
        this.LastUpdateEPTime = left == TimeSpan.Zero ? DateTime.Now : DateTime.Now - (TimeSpan.FromMinutes(MWKConstData.GetIntVariable("RecoveryEnergyTime", 5)) - left);
        return this.EnergyPoint;
    }

    /// <summary>
    /// Folds the pending recovery into the stored value and clamps at short.MaxValue. It moves
    /// LastUpdateEPTime as DecrementEnergyPoint does, so the folded recovery is not counted again;
    /// it does not clamp to the level cap.
    /// </summary>
    public short AddEnergyPoint(short addValue)
    {
        // Unlike DecrementEnergyPoint, the countdown is read before EnergyPoint changes, so it
        // comes from the old stored value and the old base time.
        TimeSpan left = this.GetEnergyPointCountdown(DateTime.Now);
        int NewVal = this.GetRealEnergyPoint() + addValue;
        // The sum is computed as an int, so the clamp happens before the narrowing cast; e.g. a
        // real value of 32760 plus 100 stores 32767.
        if (NewVal > Int16.MaxValue)
            NewVal = Int16.MaxValue;

        this.EnergyPoint = (short)NewVal;
        this.LastUpdateEPTime = left == TimeSpan.Zero ? DateTime.Now : DateTime.Now - (TimeSpan.FromMinutes(MWKConstData.GetIntVariable("RecoveryEnergyTime", 5)) - left);
        return this.EnergyPoint;
    }
    #endregion // -- Game Server only function --

    /// <summary>
    /// Validates a deduction without changing state. Negative amounts and currencies other than
    /// Gold and Gem give InvalidCommandArg, and a balance below the amount gives the matching
    /// NotEnough code; zero passes.
    /// </summary>
    public MWKResultValue CheckDeleteCurrency(CurrencyType currencyType, long Value)
    {
        // 不可扣負數
        if (Value < 0)
            return MWKResultValue.Common_InvalidCommandArg;

        switch (currencyType)
        {
            case CurrencyType.Gold: 
                if (this.Gold < Value)
                    return MWKResultValue.Common_GoldNotEnough;
                
                break;

            case CurrencyType.Gem: 
                if (this.Gem < Value)
                    return MWKResultValue.Common_GemNotEnough;
                
                break;
            
            default:
                return MWKResultValue.Common_InvalidCommandArg;
        }

        return MWKResultValue.Common_Success;
    }

    /// <summary>
    /// Validates an addition without changing state; negative amounts and currency types other than
    /// Gold and Gem give InvalidCommandArg.
    /// </summary>
    public MWKResultValue CheckAddCurrency(CurrencyType currencyType, long Value)
    {
        // 不可加負數
        if (Value < 0)
            return MWKResultValue.Common_InvalidCommandArg;

        switch (currencyType)
        {
            case CurrencyType.Gold: 
                if (this.Gold + Value > Int64.MaxValue)
                    return MWKResultValue.Money_AddActorGoldFail;

                break;

            case CurrencyType.Gem: 
                if (this.Gem + (int)Value > Int32.MaxValue)
                    return MWKResultValue.Money_AddActorGemFail;
                
                break;

            default:
                return MWKResultValue.Common_InvalidCommandArg;
        }

        return MWKResultValue.Common_Success;
    }

    /// <summary>
    /// 增加幣別
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="addValue"></param>
    /// <returns></returns>
    public MWKResultValue AddCurrency(CurrencyType currencyType, long addValue)
    {
        // Checking first means a failing result leaves Gold and Gem untouched, and only Gold or
        // Gem can reach the switch below.
        MWKResultValue result = CheckAddCurrency(currencyType, addValue);
        if (result != MWKResultValue.Common_Success)
        {
            return result;
        }

        switch (currencyType)
        {
            case CurrencyType.Gold: 
                this.Gold += addValue; 
                break;

            case CurrencyType.Gem: 
                this.Gem += (int)addValue; 
                break;
        }

        return MWKResultValue.Common_Success;
    }

    /// <summary>
    /// 扣除幣別
    /// </summary>
    /// <param name="currencyType"></param>
    /// <param name="delValue"></param>
    /// <returns></returns>
    public MWKResultValue DeleteCurrency(CurrencyType currencyType, long delValue)
    {
        // A failing check returns its code with balances untouched; on success the balance is at
        // least the amount deducted below.
        MWKResultValue result = CheckDeleteCurrency(currencyType, delValue);
        if (result != MWKResultValue.Common_Success)
        {
            return result;
        }

        // 扣除幣別
        switch (currencyType)
        {
            case CurrencyType.Gold: 
                this.Gold -= delValue; 
                break;

            case CurrencyType.Gem: 
                this.Gem -= (int)delValue; 
                break;
        }

        return MWKResultValue.Common_Success;
    }

    /// <summary>
    /// Returns false with no change for a non-positive amount, a missing last PLAYER_LV row, or a
    /// player already at the level given by that row's n_ID. Otherwise it adds EXP and returns
    /// true, even when no level is gained. staticAct keeps only the callback result of the last
    /// level gained, or null if none.
    /// </summary>
    public bool AddExp(int addValue, Func<Actor, short, StaticActivityData> action, out StaticActivityData staticAct)
    {
        staticAct = null;
        if (addValue <= 0)
            return false;

        // 如果已滿級，就不再進行升級判斷
        ConstDataRow MaxLevelRow = MWKConstData.Reader.GetLastRow("PLAYER_LV");
        if (MaxLevelRow == null)
            return false;

        int MaxLevel = (int)MaxLevelRow["n_ID"];
        if (this.Level >= MaxLevel)
            return false;

        this.EXP += addValue;         // 先加 EXP
        int lvExp = 0;

        // Levels up repeatedly while the current level's n_EXP exists and is met, carrying the
        // remainder; e.g. level 3 with 130 EXP and n_EXP 100 becomes level 4 with 30, then stops
        // if level 4 needs more.
        while (MWKConstData.GetValue<int>("PLAYER_LV", (int)this.Level, "n_EXP", out lvExp) == true)
        {
            // 如果還沒滿足下個等級的EXP就返回
            if (this.EXP < lvExp)
            {
                break;
            }

            this.EXP -= lvExp;           // 扣掉要升級的EXP
            short OldLevel = this.Level;
            
            this.Level++;                // LV up
            // LevelUp runs before the callback, so the callback sees the new level and the
            // refilled energy, with the old level passed separately.
            this.LevelUp();                 // 升級觸發
            
            if (action != null)
            {
                staticAct = action(this, OldLevel);
            }

            // 如果到最後一級，就歸零，重新計算
            if (this.Level >= MaxLevel)
                this.EXP = 0;
        }

        return true;
    }

    /// <summary>
    /// Refills energy to the EnergyPointMax variable (default 5), not the per-level cap used by
    /// GetRealEnergyPoint, and restarts recovery timing. A stored value already at or above it is
    /// left alone, along with its base time.
    /// </summary>
    private void LevelUp()
    {
        // 更新體力
        int EPMax = MWKConstData.GetIntVariable("EnergyPointMax", 5);// 預設 5
        if (this.EnergyPoint < EPMax)
        {
            this.EnergyPoint = (short)EPMax;
            this.LastUpdateEPTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Hands out the current gain combination once: the ID is returned and cleared, so a second
    /// call returns 0.
    /// </summary>
    public int UseGainEffect()
    {
        int result = this.GainID;
        this.GainID = 0;
        return result;
    }

    /// <summary>
    /// Slots 1 to 3 map to bits 0 to 2 of EquipInUseSpace; e.g. slot 2 tests mask 2, so
    /// EquipInUseSpace 5 (bits 0 and 2) reports slot 2 as locked. Any other slot number gives
    /// false.
    /// </summary>
    public bool IsEquipSlotUnlock(int slot)
    {
        if (slot > 3 || slot < 1)
            return false;

        slot--;
        byte check = (byte)(1 << slot);

        if ((this.EquipInUseSpace & check) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the slot's bit with OR, so repeated calls are harmless and no other slot changes;
    /// nothing in this code clears a bit.
    /// </summary>
    public bool UnlockEquipSlot(int slot)
    {
        if (slot > 3 || slot < 1)
            return false;

        int check = 1 << (slot - 1);

        this.EquipInUseSpace = (byte)(this.EquipInUseSpace | check);
        return true;
    }

    /// <summary>
    /// BitArray numbers bits from the least significant bit of byte 0, and the index is used as
    /// given. So index 1 reads byte 0 mask 2, and bit 0 is never reached through these methods. An
    /// index outside 1 to 128 returns false without reading.
    /// </summary>
    public bool GetAllEquipRecord(int index)
    {
        // 從 1 開始
        if (index > 128 || index < 1)
            return false;

        System.Collections.BitArray n = new System.Collections.BitArray(this.AllEquipRecord);
        return n.Get(index);
    }

    public bool SetAllEquipRecord(int index, bool value)
    {
        // 從 1 開始
        if (index > 128 || index < 1)
            return false;

        // The BitArray is a copy; CopyTo writes its bits back into the same AllEquipRecord array,
        // so the array's length and identity are unchanged.
        System.Collections.BitArray n = new System.Collections.BitArray(this.AllEquipRecord);
        n.Set(index, value);
        n.CopyTo(this.AllEquipRecord, 0);
        return true;
    }

    /// <summary>
    /// With isHave, it counts the set bits across the whole array, bit 0 included. Without it, it
    /// returns the capacity, the array length times 8; e.g. 128 for a 16-byte record.
    /// </summary>
    public int GetAllEquipCount(bool isHave = true)
    {            
        System.Collections.BitArray n = new System.Collections.BitArray(this.AllEquipRecord);
        int count = 0;
        if (isHave)
        {
            for (int i = 0; i < n.Count; i++)
            {
                if (n.Get(i))
                {
                    count++;
                }
            }
        }
        else
        {
            count = n.Count;
        }
        return count;
    }

    #region 有自訂ForJsonProperties 建構式的 Class 必須注意每個宣告後直接賦值。
    /// <summary>
    /// 角色序號
    /// </summary>
    [JsonName("pid")]
    [DefaultValue(0)]
    public int PID = 0;

    /// <summary>
    /// Gold
    /// </summary>
    [JsonName("go")]
    [DefaultValue(0L)]
    public Int64 Gold = 0;

    /// <summary>
    /// Gem
    /// </summary>
    [JsonName("ge")]
    [DefaultValue(0)]
    public int Gem = 0;

    /// <summary>
    /// 使用中的角色
    /// </summary>
    [JsonName("uri")]
    [DefaultValue(0)]
    public int UseRoleID = 0;

    /// <summary>
    /// 使用中的寵物
    /// </summary>
    [JsonName("upi")]
    [DefaultValue(0)]
    public int UsePetID = 0;

    /// <summary>
    /// 使用中的 Gain 組合 ID
    /// </summary>
    [JsonName("gid")]
    [DefaultValue(0)]
    public int GainID = 0;

    /// <summary>
    /// Stored energy as of LastUpdateEPTime; current energy comes from GetRealEnergyPoint, which
    /// adds the recovery since that time.
    /// </summary>
    [JsonName("ep")]
    [DefaultValue((short)0)]
    public short EnergyPoint = 0;

    /// <summary>
    /// 上次 EP 更新的時間
    /// </summary>
    [JsonName("nrep")]
    [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
    public DateTime LastUpdateEPTime = MWKConstData.EmptyDateTime;

    /// <summary>
    /// 最後登入時間
    /// </summary>
    [JsonName("llt")]
    [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
    public DateTime LastLoginTime = MWKConstData.EmptyDateTime;

    /// <summary>
    /// 本週最高積分
    /// </summary>
    [JsonName("whs")]
    [DefaultValue(0)]
    public int WeeklyHighScore = 0;

    /// <summary>
    /// 上周最高積分
    /// </summary>
    [JsonName("lwhs")]
    [DefaultValue(0)]
    public int LastWeekHighScore = 0;

    /// <summary>
    /// 最高積分
    /// </summary>
    [JsonName("hs")]
    [DefaultValue(0)]
    public int HighestScore = 0;

    /// <summary>
    /// 過去所有遊戲次數
    /// </summary>
    [JsonName("tbc")]
    [DefaultValue(0L)]
    public long TotalBattleCount = 0;

    /// <summary>
    /// 玩家所有系配次數
    /// </summary>
    [JsonName("uc")]
    [DefaultValue((byte)0)]
    public byte SysUniteCount = 0;

    /// <summary>
    /// 本週最高戰力
    /// </summary>
    [JsonName("bws")]
    [DefaultValue(0)]
    public int BattleWeeklyHighScore = 0;

    /// <summary>
    /// 最高戰力
    /// </summary>
    [JsonName("bhs")]
    [DefaultValue(0)]
    public int BattleHighestScore = 0;

    /// <summary>
    /// 過去所有遊戲次數的戰力
    /// </summary>
    [JsonName("bbc")]
    [DefaultValue(0L)]
    public long BattleTotalBattleCount = 0;

    /// <summary>
    /// 裝備總空間數
    /// </summary>
    [JsonName("eqt")]
    [DefaultValue((short)0)]
    public short EquipTotalSpace = 0;

    /// <summary>
    /// 裝備裝備開啟位置，每個位置對應一個 Bit
    /// </summary>
    [JsonName("eqi")]
    [DefaultValue((byte)0)]
    public byte EquipInUseSpace = 0;

    /// <summary>
    /// 裝備碎片
    /// </summary>
    [JsonName("eqp")]
    [DefaultValue((short)0)]
    public short EquipPiece = 0;

    /// <summary>
    /// 累計點數
    /// </summary>
    [JsonName("prp")]
    [DefaultValue((short)0)]
    public short PrayPoint = 0;

    /// <summary>
    /// 累計抽獎次數
    /// </summary>
    [JsonName("prc")]
    [DefaultValue((short)0)]
    public short PrayCount = 0;

    /// <summary>
    /// 領取標導裝備獎勵時間戳記 
    /// </summary>
    [JsonName("req")]
    [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
    public DateTime ReceiveActiveEquipRewardTime = MWKConstData.EmptyDateTime;

    /// <summary>
    /// 全部曾經擁有過的裝備 (1024bits)
    /// </summary>
    [JsonName("qle")]
    [DefaultValue(null)]
    public byte[] AllEquipRecord = null;
    #endregion // 有自訂ForJsonProperties 建構式的 Class 必須注意每個宣告後直接賦值。
}
#pragma warning restore 1591
