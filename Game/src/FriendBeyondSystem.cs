/*
 * Tracks the player's live score against a list of weekly-ranked friends and shows the next friend
 * to overtake, with the points still needed. Start builds that list from GameData and shows its
 * first entry. If the list is empty, the component destroys itself. Every 1.5 seconds, Update
 * reads the player's score from a label and refreshes the gap. It then picks an effect: a blast
 * when the friend is passed, which also advances to the next friend; a ramping flash ring when
 * within 1000 points; or nothing. After the last friend is passed, a final blast plays and the
 * object is destroyed. mCurEffectState keeps a running effect from being restarted on each check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravalix;
using Dravalix.MWKShareLib;

public class FriendBeyondSystem : MonoBehaviour
{
    /// <summary>
    /// Shows the points still needed to pass the current friend, never below zero.
    /// </summary>
    public UILabel mLabBeyondFriendScore;
    public UILabel mLabBeyondFriendName;
    public UITexture mTexBeyondFriendHead;

    /// <summary>
    /// Its text is parsed as the player's current score on every check.
    /// </summary>
    public UILabel mLabPLBureauScore;

    public ParticleSystem mEffectFlashRing;
    public GameObject mEffectBlasting;

    /// <summary>
    /// Records the effect in progress so that repeated checks don't start it again.
    /// </summary>
    enum EffectState
    {
        NoneEffect,
        FlashRingEffect,
        BlastingEffect,
        FlashRingWithBlastingEffect
    }

    /// <summary>
    /// Position in mListBeyondFriendData of the friend being chased.
    /// </summary>
    private int mBeyondFirendIndex;
    private int mBeyondFriendScore;
    /// <summary>
    /// Set once the player passes the last friend; later checks then return early.
    /// </summary>
    private bool mIsReachHighest;

    private float mLastCompareTime;
    private List<FriendData> mListBeyondFriendData;
    private EffectState mCurEffectState;

    void Start ()
    {
        InitBeyondListFriendData();

        // IsPlFriendExsit also sets the index to 0, which UpdateBeyondFriend depends on.
        if (!IsPlFriendExsit())
        {
            OnReset();

            return;
        }

		UpdateBeyondFriend();

		mLastCompareTime = Time.time;

        mCurEffectState = EffectState.NoneEffect;
	}

    void Update ()
    {
        ExcuteBeyondScore();
    }

    void ExcuteBeyondScore()
    {
        // Limits the score comparison to once per 1.5 seconds of game time.
        if (Time.time - mLastCompareTime > 1.5f)
        {
            mLastCompareTime = Time.time;

            if (mIsReachHighest)
            {
                return;
            }

            // OnReset nulls this label, so no score is read after a reset.
            if (mLabPLBureauScore != null)
            {
                int plScore = int.Parse(mLabPLBureauScore.text);

                UpdateFriendScore(plScore);

                if (mBeyondFriendScore < plScore)
                {
                    // This state stays set until the burst ends, then clears so the next friend
                    // can be overtaken on the following check.
                    if (mCurEffectState != EffectState.FlashRingWithBlastingEffect)
                    {
                        mCurEffectState = EffectState.FlashRingWithBlastingEffect;

                        // Moves on to the next friend in the list, which is the next score to
                        // beat.
                        mBeyondFirendIndex++;

                        // Past the last entry, a final blast plays, and 0.1 s after it hides the
                        // component destroys itself.
                        if (mBeyondFirendIndex < 0 || mBeyondFirendIndex > mListBeyondFriendData.Count - 1)
                        {
                            mIsReachHighest = true;

                            StartCoroutine(IEShowBlastingEffect(0.2f, 0.1f, delegate()
                                                    {
                                                        OnReset();
                                                    }));

                            return;
                        }

                        // Until this callback loads the next friend, mBeyondFriendScore still
                        // holds the score just passed, so the gap label reads 0.
                        StartCoroutine(IEShowBlastingEffect(0.2f, 0.0f, delegate()
                                                    {
                                                        UpdateBeyondFriend();
                                                        mCurEffectState = EffectState.NoneEffect;
                                                    }));
                    }
                }
                else if (mBeyondFriendScore < plScore + 1000)
                {
                    // Example: friend 5400 and player 4500 give 5400 < 5500, so the ring starts
                    // once and keeps ramping.
                    if (mCurEffectState != EffectState.FlashRingEffect)
                    {
                        StartCoroutine(IEShowFlashRingEffect(5.0f));

                        mCurEffectState = EffectState.FlashRingEffect;
                    }
                }
                else
                {
                    // More than 1000 points behind, so any running ring is hidden.
                    if (mCurEffectState != EffectState.NoneEffect)
                    {
                        mCurEffectState = EffectState.NoneEffect;

                        DisplayEffect(mEffectFlashRing.gameObject, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: friend 3000 and player 3200 give a negative gap, so the label shows 0.
    /// </summary>
    void UpdateFriendScore( int plScore)
    {
        int friendScore = 0;

        if (mBeyondFriendScore - plScore >= 0)
        {
            friendScore = mBeyondFriendScore - plScore;
        }

        mLabBeyondFriendScore.text = friendScore.ToString();
    }

    /// <summary>
    /// Returns whether any friend is left to chase, and if so resets the index to the first one.
    /// </summary>
    bool IsPlFriendExsit()
    {
        if (mListBeyondFriendData != null && mListBeyondFriendData.Count > 0)
        {
            mBeyondFirendIndex = 0;

            return true;
        }

        return false;
    }

    FriendData GetCurrentBeyondFriend()
    {
        // Returns null when the list is missing or the index is out of range; UpdateBeyondFriend
        // then changes nothing.
        if (mListBeyondFriendData != null && mListBeyondFriendData.Count > mBeyondFirendIndex
                                          && mBeyondFirendIndex >= 0)
        {
            return mListBeyondFriendData[mBeyondFirendIndex];
        }

        return null;
    }

    /// <summary>
    /// Loads the current friend's weekly high score, name and role icon, and refreshes the gap
    /// against the player's label.
    /// </summary>
    void UpdateBeyondFriend()
    {
        FriendData friendData = GetCurrentBeyondFriend();

        if (friendData != null)
        {
            mBeyondFriendScore = friendData.WeeklyHighScore;

            mLabBeyondFriendName.text = friendData.Name;

            int plScore = int.Parse(mLabPLBureauScore.text);

            UpdateFriendScore(plScore);

            mTexBeyondFriendHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(friendData.RoleID);
        }
    }

    /// <summary>
    /// Builds the chase list in reverse order from the week-rank list. Of each run of equal scores,
    /// only the entry with the lowest index is kept, and entries equal to SelfFriendData are
    /// skipped. Example: scores [900, 500, 500, 200] give [200, 500(index 1), 900].
    /// </summary>
    void InitBeyondListFriendData()
    {
        mListBeyondFriendData = new List<FriendData>();
        
        if (SingletonSystem<GameData>.Instance.WeekRankFriendList != null &&
            SingletonSystem<GameData>.Instance.WeekRankFriendList.Count > 0)
        {
            for (int i = SingletonSystem<GameData>.Instance.WeekRankFriendList.Count - 1; i >= 0; i--)
            {
                if (i > 0)
                {
                    if (SingletonSystem<GameData>.Instance.WeekRankFriendList[i - 1].WeeklyHighScore !=
                            SingletonSystem<GameData>.Instance.WeekRankFriendList[i].WeeklyHighScore)
                    {
                        if (!SingletonSystem<GameData>.Instance.WeekRankFriendList[i].Equals(
                                                               SingletonSystem<GameData>.Instance.SelfFriendData)) 
                        {
                            mListBeyondFriendData.Add(SingletonSystem<GameData>.Instance.WeekRankFriendList[i]);
                        }       
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    if (!SingletonSystem<GameData>.Instance.WeekRankFriendList[i].Equals(
                                                           SingletonSystem<GameData>.Instance.SelfFriendData))
                    {
                        mListBeyondFriendData.Add(SingletonSystem<GameData>.Instance.WeekRankFriendList[i]);
                    }   
                }
            } 
        }
    }

    /// <summary>
    /// Drops the list and the UI references, destroys this GameObject and forces a garbage
    /// collection.
    /// </summary>
    void OnReset()
    {
        if (mListBeyondFriendData != null)
        {
            mListBeyondFriendData.Clear();
            mListBeyondFriendData = null;
        }

        mEffectBlasting = null;
        mEffectFlashRing = null;

        mLabBeyondFriendScore = null;
        mLabBeyondFriendName = null;
        mLabPLBureauScore = null;

        mLabBeyondFriendScore = null;

        Destroy(gameObject);
        GC.Collect();
    }

    void DisplayEffect( GameObject effect, bool show )
    {
        if (effect != null)
        {
            NGUITools.SetActive(effect, show);
        }
    }

    /// <summary>
    /// Sets the flash ring's intensity through its particle emission rate.
    /// </summary>
    void SetParticleSystem( float rate)
    {
        mEffectFlashRing.particleSystem.emissionRate = rate;
    }

    /// <summary>
    /// Shows both effects for time seconds, then hides them, waits callbackdelay and runs callback.
    /// When the top has been reached, the blast is destroyed after 0.5 s instead of hidden.
    /// </summary>
    IEnumerator IEShowBlastingEffect(float time, float callbackdelay, Action callback)
    {
        if (mIsReachHighest && mEffectBlasting != null)
        {
            // Detaching the blast makes it a root object, so destroying this GameObject in OnReset
            // doesn't remove it; its own delayed Destroy below does.
            mEffectBlasting.transform.parent = null;
        }

        DisplayEffect(mEffectBlasting, true);
        DisplayEffect(mEffectFlashRing.gameObject, true);
        yield return new WaitForSeconds(time);

        if (mIsReachHighest)
        {
            Destroy(mEffectBlasting, 0.5f);
        }
        else
        {
            DisplayEffect(mEffectBlasting, false);
        }
        DisplayEffect(mEffectFlashRing.gameObject, false);
        yield return new WaitForSeconds(callbackdelay);

        if(callback != null) 
        {
            callback();
        }
    }

    /// <summary>
    /// Ramps the emission rate from 1 to 3 in 0.1 s steps. With time 5, eachadd is 0.1 / 5 * 2 =
    /// 0.04, which gives about 50 steps. The ring stays visible afterwards until another branch
    /// hides it.
    /// </summary>
    IEnumerator IEShowFlashRingEffect(float time)
    {
        DisplayEffect(mEffectFlashRing.gameObject, true);

        float currentRate = 1.0f;

        SetParticleSystem(currentRate);

        float eachadd = 0.1f / time * (3.0f - currentRate);
        while (currentRate < 3.0f)
        {
            currentRate += eachadd;
            SetParticleSystem(currentRate);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
