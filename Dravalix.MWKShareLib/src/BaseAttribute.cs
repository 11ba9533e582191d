using System;
using System.ComponentModel;
using JsonFx.Json;
using Dravalix.MWKShareLib;

/// <summary>
/// 基本屬性: what an actor and a friend share.
/// </summary>
[Serializable]
public class BaseAttribute
{
    /// <summary>
    /// 名稱
    /// </summary>
    [JsonName("n")]
    [DefaultValue(null)]
    public string Name = null;

    /// <summary>
    /// 等級
    /// </summary>
    [JsonName("lv")]
    [DefaultValue((short)1)]
    public short Level = 1;

    /// <summary>
    /// 經驗值
    /// </summary>
    [JsonName("exp")]
    [DefaultValue(0)]
    public int EXP = 0;

    /// <summary>
    /// 建立時間
    /// </summary>
    [JsonName("ct")]
    [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
    public DateTime CreateTime = MWKConstData.EmptyDateTime;

    public virtual void CopyTo(BaseAttribute target)
    {
        if (target == null)
            return;
        target.Name = this.Name;
        target.Level = this.Level;
        target.EXP = this.EXP;
        target.CreateTime = this.CreateTime;
    }
}
