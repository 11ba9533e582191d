/*
 * Plain record of one chest's display text, photo name, table id, price and currency.
 */
using Dravalix.MWKShareLib;
using UnityEngine;

public class ChestItemData
{
    public string m_Name;

    public string m_Desc;

    public string m_Photo;

    public int m_ConstID;

    public int m_Price;

    public CurrencyType m_Currency;
}
