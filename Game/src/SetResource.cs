/*
 * Callback interfaces, each notified with an integer identifying which one finished.
 */
using UnityEngine;
public interface CDFinishCallBack
{
    void OnCDFinish(int nWhichOne);
}
public interface TextureAnimationCallBack
{
    void OnPlayEnd(int nWhichOne);
}
