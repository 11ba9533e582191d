/*
 * Firework shell carrying up to nine child shards. Move picks one random colour set for every
 * shard, resets the shards at the centre, and flies the shell to m_v3TargetPoint in 0.5 s with
 * iTween. It then fans the shards out, bursts them forward at m_speed for half a second and at 1
 * unit per second for a second, and plays an end animation on surviving shards. The shell pools
 * itself after one more second. Shards report hits through KillChild, which records the index and
 * hides that shard. m_bCanDestroy is set when Move starts and cleared on the first destruction, so
 * a shell is removed and pooled only once per flight.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FireworksBullet : BaseBullet
{
    public Transform[] m_traBulletsTexture;
    public Material[]  m_matBulletColor;
    public MeshRenderer[] m_mrBullets;
    public UVAnimation[] m_uvAnimations;

    public ParticleSystem[] m_mrBulletEffects;

    private bool m_bCanDestroy = false;

    Color[] m_colorBulletEffects = new Color[] { new Color(0.2f,1,0,0.4f), new Color(1,0.4f, 0.7f,0.4f), new Color(1, 0, 0.1f, 0.4f) };
    Vector3 m_v3TargetPoint = Vector3.zero;
    /// <summary>
    /// Fixed at nine. Every per-shard loop indexes these arrays and m_mrBulletEffects, m_mrBullets
    /// and m_uvAnimations by m_traBulletsTexture's index, so all of them need at least that many
    /// entries.
    /// </summary>
    Transform[] m_traBullets = new Transform[9];
    GameObject[] m_objBullets = new GameObject[9];
    List<int> m_listKillChildren = new List<int>();

    protected override void ChildAwake()
    {
        for (int i = 0; i < m_traBulletsTexture.Length; ++i)
        {
            m_traBullets[i] = m_traBulletsTexture[i].parent;
            m_objBullets[i] = m_traBullets[i].gameObject;
            // Each shard's parent must carry a MonsterSkillTrigger, which learns its index here so
            // KillChild can map a hit back to the shard.
            MonsterSkillTrigger mstTemp = m_objBullets[i].GetComponent<MonsterSkillTrigger>();
            mstTemp.SetChildData(i);
        }
    }

    void OnEnable()
    {
        StartCoroutine(RotateBullet());
    }

    IEnumerator RotateBullet()
    {
        while(true)
        {
            for(int i=0;i<m_traBulletsTexture.Length;++i)
            {
                m_traBulletsTexture[i].Rotate(Vector3.up * 500.0f * Time.deltaTime, Space.Self);
            }
            yield return null;
        }
    }

    public void SetTargetPoint(Vector3 v3TargetPoint)
    {
        m_v3TargetPoint = v3TargetPoint;
    }

    protected override IEnumerator Move()
    {
        m_bCanDestroy = true;
        // nRandom indexes both the materials and the three-entry m_colorBulletEffects, so the
        // material array cannot hold more than three.
        int nRandom = UnityEngine.Random.Range(0, m_matBulletColor.Length);
        for (int i = 0; i < m_traBulletsTexture.Length; ++i)
        {
            m_mrBulletEffects[i].Clear();
            m_mrBulletEffects[i].startColor = m_colorBulletEffects[nRandom];

            m_mrBullets[i].material = m_matBulletColor[nRandom];
            m_traBullets[i].localPosition = Vector3.zero;
            m_traBullets[i].localEulerAngles = new Vector3(0, 0, -180);
            m_objBullets[i].SetActive(true);
            m_uvAnimations[i].ShowSingle(new Vector2[1] {new Vector2(1,1) });
        }
        m_traCache.LookAt(m_v3TargetPoint, m_traCache.up);
        iTween.MoveTo(m_objCache, iTween.Hash("time", 0.5f, "position", m_v3TargetPoint,"easetype",iTween.EaseType.linear));
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < m_traBulletsTexture.Length; ++i)
        {
            // Rotates each shard by 40 times its index: shard 0 stays put and shard 8 turns 320
            // degrees, spreading nine shards evenly around the circle.
            m_traBullets[i].Rotate(Vector3.up * 40 * i);
        }
        // The burst effect plays only while fewer than nine kills are recorded.
        if (m_listKillChildren.Count < 9)
        {
            MainManage.GetEffectManage().BossShootEffectDequeue(m_traCache.position, Vector3.one * 0.5f, false);
        }

        float fTime = 0;
        while (fTime < 0.5f)
        {
            fTime += Time.deltaTime;
            for (int i = 0; i < m_traBulletsTexture.Length; ++i)
            {
                m_traBullets[i].Translate(Vector3.forward * m_speed * Time.deltaTime);
            }
            yield return null;
        }

        fTime = 0;
        while (fTime < 1.0f)
        {
            fTime += Time.deltaTime;
            for (int i = 0; i < m_traBulletsTexture.Length; ++i)
            {
                m_traBullets[i].Translate(Vector3.forward * 1 * Time.deltaTime);
            }
            yield return null;
        }

        // Only shards still visible play the four-frame end animation.
        for (int i=0;i<m_uvAnimations.Length;++i)
        {
            if(m_objBullets[i].activeSelf)
            {
                m_uvAnimations[i].ShowPartAnimation(new Vector2[4]{new Vector2(1,1),new Vector2(2,1),new Vector2(3,1),new Vector2(4,1)},false,0.25f);
            }
        }
        yield return new WaitForSeconds(1.0f);
        DestroyBullet();
    }

    void KillChild(MonsterSkillTrigger mst)
    {
        // Indices are only ever added here. The list is cleared on destruction, and Move
        // reactivates every shard on the next flight.
        m_listKillChildren.Add(mst.m_nChildNum);
        m_objBullets[mst.m_nChildNum].SetActive(false);
    }

    protected override void DestroyBullet()
    {
        if(m_bCanDestroy)
        {
            m_bCanDestroy = false;
            m_bm.EnemyBulletsRemove(m_objCache);
            m_objCache.SetActive(false);
            m_listKillChildren.Clear();
            m_bm.FireWorksBulletEnqueue(m_objCache);
        }
    }

    public override void GoddessBomb()
    {
        StopCoroutine("KillMySelf");
        m_listKillChildren.Clear();
        DestroyBullet();
    }
}
