/*
 * Holds a monster bullet's speed, flags, texture indices, collider size and tail settings.
 */
using UnityEngine;
public struct MonsterBulletData
{
   public float m_fSpeed;
   public bool m_bRotate ;
   public  bool m_bHaveTail;
   public Vector2[] m_textureIndexs;
    public Vector3 m_v3ColliderSize;
    public Vector3 m_v3TailPosition;
    public Color m_colorTail;
}
