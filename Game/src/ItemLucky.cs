/*
 * Picks one of the lucky materials by number, replacing values above 4 with a random index from 0
 * to 4.
 */
using UnityEngine;


public class ItemLucky : ItemBase
{
    public int m_nLuckyNum;

    public Material[] m_matLuckys;
    public MeshRenderer m_mrCache;
    
    public void SetLucky(int nLuckyNum)
    {
        m_nLuckyNum = nLuckyNum;
        if (nLuckyNum > 4)
        {
            int num = Random.Range(0, 5);
            m_nLuckyNum = num;
        }
        m_mrCache.material = m_matLuckys[m_nLuckyNum];
    }
}
