/*
 * Holds one damage entry: a type string, flat amount and percentage.
 */
using UnityEngine;

public struct DamageData
{
    public string m_strType;
    public int m_nDamage;
    public float m_fPercentDamage;
}
