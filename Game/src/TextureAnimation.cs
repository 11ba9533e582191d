using System.Collections;
using UnityEngine;

/// <summary>
/// Plays m_mats as frames on this object's renderer over m_fPlayTime seconds, then tells the
/// caller OnPlayEnd(nWhichOne). A new play replaces the one running.
/// </summary>
public class TextureAnimation : MonoBehaviour
{
    public Material[] m_mats;
    public float m_fPlayTime = 1f;

    private int mPlayID = 0;

    public void PlayTexture(TextureAnimationCallBack callBack, int nWhichOne)
    {
        StartCoroutine(Play(callBack, nWhichOne, ++mPlayID, false));
    }

    /// <summary>
    /// As PlayTexture, but on real time, so it runs while the game is paused.
    /// </summary>
    public void PlayTextureWithoutTime(TextureAnimationCallBack callBack, int nWhichOne)
    {
        StartCoroutine(Play(callBack, nWhichOne, ++mPlayID, true));
    }

    /// <summary>
    /// Stops the running play without calling back.
    /// </summary>
    public void StopTextureWithoutTime()
    {
        ++mPlayID;
    }

    private IEnumerator Play(TextureAnimationCallBack callBack, int nWhichOne, int playID, bool realTime)
    {
        float elapsed = 0f;
        float last = Time.realtimeSinceStartup;
        int frameCount = m_mats == null ? 0 : m_mats.Length;
        while (elapsed < m_fPlayTime)
        {
            if (frameCount > 0)
            {
                SetFrame(m_mats[Mathf.Min(frameCount - 1, (int)(elapsed / m_fPlayTime * frameCount))]);
            }
            yield return null;
            if (playID != mPlayID)
            {
                yield break;
            }
            float now = Time.realtimeSinceStartup;
            elapsed += realTime ? now - last : Time.deltaTime;
            last = now;
        }
        if (callBack != null)
        {
            callBack.OnPlayEnd(nWhichOne);
        }
    }

    private void SetFrame(Material frame)
    {
        UITexture texture = GetComponent<UITexture>();
        if (texture != null)
        {
            texture.material = frame;
        }
        else if (renderer != null)
        {
            renderer.material = frame;
        }
    }
}
