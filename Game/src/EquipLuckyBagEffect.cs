/*
 * Runs a timed sequence of child objects. Each entry is switched on once its start delay has
 * passed since StartEffect, switched off after its duration, and then stays finished. StartEffect
 * hides every entry, sets it to None and records the start time. While running, Update moves each
 * entry through None, Start and Finish once per frame. Awake starts the sequence at once. Stop
 * halts further state changes but leaves any entry that is showing still active.
 */
using System;
using UnityEngine;

public class EquipLuckyBagEffect : MonoBehaviour
{
    [Serializable]
    public class EffectObject
    {
        public float startTime;

        public float totalTime;

        public GameObject effect;

        public EffectState effectState;
    }

    public enum EffectState
    {
        None,
        Start,
        Finish
    }

    public EffectObject[] effects;

    private bool mIsStart;

    private float mStartTime;

    private void Awake()
    {
        StartEffect(null);
    }

    private void Update()
    {
        if (this.mIsStart)
        {
            float time = Time.time;
            for (int i = 0; i < this.effects.Length; i++)
            {
                EquipLuckyBagEffect.EffectObject effectObject = this.effects[i];
                switch (effectObject.effectState)
                {
                    case EquipLuckyBagEffect.EffectState.None:
                        // The comparisons are strict. An entry with startTime 1 and totalTime 2
                        // appears on the first frame after 1 second and hides on the first frame
                        // after 3 seconds.
                        if (time - this.mStartTime > effectObject.startTime)
                        {
                            effectObject.effect.SetActive(true);
                            effectObject.effectState = EquipLuckyBagEffect.EffectState.Start;
                        }
                        break;
                    case EquipLuckyBagEffect.EffectState.Start:
                        if (time - this.mStartTime > effectObject.startTime + effectObject.totalTime)
                        {
                            effectObject.effect.SetActive(false);
                            effectObject.effectState = EquipLuckyBagEffect.EffectState.Finish;
                        }
                        break;
                    case EquipLuckyBagEffect.EffectState.Finish:
                        break;
                }
            }
        }
    }

    public void StartEffect(Action callback)
    {
        this.mIsStart = true;
        this.mStartTime = Time.time;
        for (int i = 0; i < this.effects.Length; i++)
        {
            EquipLuckyBagEffect.EffectObject effectObject = this.effects[i];
            effectObject.effectState = EquipLuckyBagEffect.EffectState.None;
            effectObject.effect.SetActive(false);
        }
    }

    public void Stop()
    {
        base.StopCoroutine("StartEffect");
        this.mIsStart = false;
    }
}
