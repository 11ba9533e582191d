/*
 * Runs a boss that loops through five attacks: a ring of cards, firing that ring card by card, two
 * growing magic bullets, summoning cap monsters, and volleys of single spinning red cards. Each
 * attack coroutine clears m_bSkillIsEnd and sets it again when done, and BossAttack waits on
 * WaitSkillEnd before moving on. The cards made in ShowCards are kept in arrays that ShootCard
 * then uses up. Cap spawn points come from a pool of free indices that CallCap takes from and
 * CapDead refills. SpecialEvent lets any held cards be destroyed and sends every cap out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossSzAI : BossAI
{
    public UnityEngine.Transform m_traCardAround;
    public MagicBullet[] m_magicBullet;
    public ParticleSystem[] m_psMagicBullet;

    private GameObject[] m_objCards;
    private Transform[] m_traCards;
    private CardBullet[] m_cards;
    /// <summary>
    /// Fifteen cards at 24° apart in ShowCards add up to a full 360° ring.
    /// </summary>
    private int m_nShowCardCount = 15;

    /// <summary>
    /// Index i in these three arrays matches m_magicBullet[i] and m_psMagicBullet[i].
    /// </summary>
    private Transform[] m_traMagicBullet = new UnityEngine.Transform[2];
    private Transform[] m_traMagicBulletParent = new UnityEngine.Transform[2];
    private GameObject[] m_objMagicBullet = new GameObject[2];

    private Hashtable m_hashCapMonster = new Hashtable();
    private List<CapMonsterAI> m_listCaps = new List<CapMonsterAI>();
    /// <summary>
    /// Free indices into m_listCapPositions; an index is removed while a cap holds that point.
    /// </summary>
    private List<int> m_listPointNum = new List<int>() { 0, 1, 2, 3, 4, 5 };
    /// <summary>
    /// Fractions turned into positions by m_gpu.ComputePoint in BossAwake; x pairs mirror about
    /// 0.5.
    /// </summary>
    private List<Vector3> m_listCapPositions = new List<Vector3>()
    {
        new Vector3(0.1f,0.7f,0f),
        new Vector3(0.9f,0.7f,0f),
        new Vector3(0.3f,0.65f,0f),
        new Vector3(0.7f,0.65f,0f),
        new Vector3(0.1f,0.6f,0f),
        new Vector3(0.9f,0.6f,0f),
    };

    private Color[] m_colorCards = new Color[] { Color.blue, Color.red, Color.yellow, Color.green };

    protected override void BossAwake()
    {
        for (int i = 0; i < 2; i++)
        {
            m_objMagicBullet[i] = (m_magicBullet[i].gameObject);
            m_traMagicBullet[i] = m_magicBullet[i].transform;
            // The first parent is kept so Init can be given it after ShowMagicBullet detaches the
            // bullet.
            m_traMagicBulletParent[i] = m_traMagicBullet[i].parent;
        }

        for (int i = 0; i < m_listCapPositions.Count; i++)
        {
            m_listCapPositions[i] = m_gpu.ComputePoint(m_listCapPositions[i].x, m_listCapPositions[i].y);
        }
    }

    protected override IEnumerator BossAttack()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(ShowCards());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());

        StartCoroutine(ShootCard());
        yield return StartCoroutine(WaitSkillEnd());
        yield return new WaitForSeconds(2.0f);

        StartCoroutine(ShootMagicBullet());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(2.0f);

        StartCoroutine(CallCap());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(3.0f);

        StartCoroutine(ShootCardOneByOne());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        // A new pass starts when this one ends, so the cycle repeats with no end.
        StartCoroutine(BossAttack());
    }

    private IEnumerator ShowCards()
    {
        m_bSkillIsEnd = false;
        StopMove();
        yield return StartCoroutine(AttackAnimation(0.2f));

        m_objCards = new GameObject[m_nShowCardCount];
        m_traCards = new Transform[m_nShowCardCount];
        m_cards = new CardBullet[m_nShowCardCount];
        for (int i = 0; i < m_nShowCardCount; i++)
        {
            Vector3 position = m_traFirePoint.position;
            // Gives each card its own depth, from 0 for card 0 to 0.14 for card 14.
            position.z = i * 0.01f;
            m_objCards[i] = m_bm.CardBulletDequeue(position);
            m_traCards[i] = m_objCards[i].transform;
            m_traCards[i].parent = m_traCardAround;
            m_cards[i] = m_objCards[i].GetComponent<CardBullet>();
            Color color = m_colorCards[i % m_colorCards.Length];
            m_cards[i].SetBulletColor(color);
            // Cards held in the ring cannot be destroyed until ShootCard fires them.
            m_cards[i].m_bCanDestroy = false;
        }

        StartCoroutine(LoopAttack(false));
        yield return new WaitForSeconds(0.5f);
        // Each card is detached before the pivot turns by -24°, so card i stays where the pivot
        // stood at -24°·i and the cards end up spread round a circle.
        for (int i = 0; i < m_nShowCardCount; i++)
        {
            m_traCards[i].parent = m_bm.GetTransform();
            m_traCardAround.Rotate(Vector3.forward, -24f);
            yield return new WaitForSeconds(0.07f);
        }

        // Reattached so the whole ring turns as one in ShootCard.
        for (int i = 0; i < m_nShowCardCount; i++)
        {
            m_traCards[i].parent = m_traCardAround;
        }
        m_bSkillIsEnd = true;
    }

    private IEnumerator ShootCard()
    {
        m_bSkillIsEnd = false;
        // Fires from the last card down; before each shot the ring turns for 0.5 s, 20 steps of
        // -1.2°, which is -24°, one card spacing.
        for (int i = m_nShowCardCount; i > 0; i--)
        {
            float fTime = 0.5f;
            while (fTime > 0f)
            {
                fTime -= 0.025f;
                m_traCardAround.Rotate(Vector3.forward, -1.2f);
                yield return new WaitForSeconds(0.025f);
            }
            m_traCards[i - 1].parent = m_bm.GetTransform();
            // The card is aimed at the player before the two copies take its angles.
            m_traCards[i - 1].LookAt(m_traPlayer.position,m_traCards[i - 1].up);
            for (int j = 0; j < 2; j++)
            {
                GameObject objCard = m_bm.CardBulletDequeue(m_traCards[i - 1].position);
                Transform traCard = objCard.transform;
                traCard.eulerAngles = m_traCards[i - 1].eulerAngles;
                // j = 0 gives +30° and j = 1 gives -30°, so two copies flank the aimed card.
                traCard.Rotate(Vector3.up, (30 * (1 - j * 2)));
                CardBullet card = objCard.GetComponent<CardBullet>();
                card.SetBulletColor(m_cards[i - 1].GetBulletColor());
                card.m_speed = 6f;
                card.Init();
            }
            // The ring card itself flies at the same speed as its copies and can now be destroyed.
            m_cards[i - 1].m_bCanDestroy = true;
            m_cards[i - 1].m_speed = 6f;
            m_cards[i - 1].Init();
        }		
        m_bSkillIsEnd = true;
    }

    private IEnumerator ShootMagicBullet()
    {
        m_bSkillIsEnd = false;
        StopMove();
        yield return StartCoroutine(AttackAnimation(0.2f));
        StartCoroutine(LoopAttack(false));
        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(ShowMagicBullet(i));
        }
        // The skill ends after about one second, when the growth ends; the bullets go on in their
        // own coroutines.
        yield return new WaitForSeconds(1.0f);
        m_bSkillIsEnd = true;
    }

    private IEnumerator ShowMagicBullet(int nNum)
    {
        // The pose is reset on each cast because the last cast left the bullet detached.
        m_traMagicBullet[nNum].localPosition = new Vector3(0f, 1f, 0f);
        m_traMagicBullet[nNum].eulerAngles = new Vector3(90f, 180f, 0f);
        m_objMagicBullet[nNum].SetActive(true);

        float percent = 0f;
        // Grows over about one second: scale goes from 0.05 to 0.2 and particle size from 0.08 to
        // 0.3. Lerp clamps if percent ends slightly above 1.
        while (percent < 1f)
        {
            percent += Time.deltaTime * 1f;
            m_psMagicBullet[nNum].startSize = Mathf.Lerp(0.08f, 0.3f, percent);
            m_traMagicBullet[nNum].localScale = Vector3.Lerp(Vector3.one * 0.05f, Vector3.one * 0.2f, percent);
            yield return null;
        }
        // Detached so the bullet moves apart from the boss; Init gets the stored parent.
        m_traMagicBullet[nNum].parent = null;
        m_traMagicBullet[nNum].eulerAngles = new Vector3(90f, 180f, 0f);
        m_magicBullet[nNum].Init(5f, 5f, m_traMagicBulletParent[nNum]);
    }

    private IEnumerator CallCap()
    {
        // At most three caps live at once; otherwise this waits one frame and leaves m_bSkillIsEnd
        // unchanged.
        if (m_listCaps.Count < 3)
        {
            m_bSkillIsEnd = false;

            yield return StartCoroutine(AttackAnimation(0.2f));
            CapMonsterAI cap = m_mm.CapMonsterDequeue(m_hashCapMonster) as CapMonsterAI;
            m_listCaps.Add(cap);
            // Picks a random slot in the free list and reads the point index stored there; Remove
            // then takes out that value. With six points and at most three caps, the list is never
            // empty here.
            int nNum = Random.Range(0, m_listPointNum.Count);
            nNum = m_listPointNum[nNum];
            m_listPointNum.Remove(nNum);
            Vector3 position = m_listCapPositions[nNum];
            cap.SetPosition(position, m_objCache, nNum);
            StartCoroutine(MonsterAttackEnd());

            m_bSkillIsEnd = true;
        }
        else
        {
            yield return null;
        }
    }
    /// <summary>
    /// Gives the cap's point back to the free pool and lowers the live count so CallCap can spawn
    /// again.
    /// </summary>
    private void CapDead(CapMonsterAI cap)
    {
        m_listPointNum.Add(cap.m_nPointNum);
        m_listCaps.Remove(cap);
    }

    private IEnumerator ShootCardOneByOne()
    {
        m_bSkillIsEnd = false;

        // Five volleys of five cards, 0.4 s apart, with 1.5 s between volleys.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                yield return StartCoroutine(AttackAnimation(0.1f));
                Vector3 position = m_traFirePoint.position;
                position.z = 0f;
                GameObject objCard = MainManage.GetBulletManage().CardBulletDequeue(position);
                CardBullet card = objCard.GetComponent<CardBullet>();
                card.SetBulletColor(Color.red);
                card.m_bCardRotate = true;
                card.m_speed = 6f;
                card.Init();
                yield return new WaitForSeconds(0.4f);
            }
            StartCoroutine(MonsterAttackEnd());
            yield return new WaitForSeconds(1.5f);
        }

        m_bSkillIsEnd = true;
    }

    protected override void SpecialEvent()
    {
        // m_cards stays null until the first ShowCards.
        if (m_cards != null)
        {
            for (int i = 0; i < m_cards.Length; i++)
            {
                m_cards[i].m_bCanDestroy = true;
            }
        }
        // A copy is iterated so that the loop still holds if m_listCaps changes while caps leave.
        CapMonsterAI[] caps = m_listCaps.ToArray();
        foreach (CapMonsterAI cap in caps)
        {
            cap.MonsterOut();
        }
    }
}
