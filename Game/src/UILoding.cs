/*
 * Drives the loading screen. UpdateUI frees unused assets and starts the download, and each
 * progress report updates the label and bar. When the download finishes, a coroutine loads the
 * login-time assets and constant data, and then FinishCallBack is invoked. The circle animation
 * restarts itself each time it ends so that it loops.
 */
using UnityEngine;
using System.Collections;
using System;

public class UILoding : UIBasic, TextureAnimationCallBack
{
    private const float WAIT_FOR_ENTER = 0.5f;//特效播放完等待进入界面的时间

    private const string SHOW_TEXT = "{0:D}%([ff0000]{1:F2}M[-]/{2:F2}M)";

    public Action FinishCallBack;//加载完毕回调

    /// <summary>
    /// 游戏进度显示
    /// </summary>
    public UILabel m_labprogress;

    /// <summary>
    /// 游戏进度条
    /// </summary>
    public UISlider m_progressBar;

    public TextureAnimation m_texani;//加载圆圈特效

    /// <summary>
    /// 特效播放结束回调
    /// </summary>
    ///  <param name="nWhichOne"></param>
    public void OnPlayEnd(int nWhichOne)
    {
        // Restarting on every end callback keeps the loading circle spinning until the screen is
        // replaced.
        m_texani.PlayTexture(this,0);
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        // Unused assets are unloaded and a collection is forced before downloading starts, so
        // memory from the previous screen is released first.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Singleton<LoadAssetManager>.Instance.StartDownload(ProgressCallback);
    }

    /// <summary>
    /// 下载进度回调函数
    /// </summary>
    /// <param name="isFinish">是否下载结束</param>
    /// <param name="currentSize">当前下载大小</param>
    /// <param name="totalFileSize">总文件大小</param>
    /// <param name="fileName">当前下载文件名</param>
    /// <param name="progress">进度值 0-1</param>
    private void ProgressCallback(bool isFinish, long currentSize, long totalFileSize, string fileName, float progress)
    {
        // Bytes are divided by 1000 and then by 1024, so 2,048,000 bytes shows as 2.00M.
        float currentSizeMB = (float)(currentSize / 1000d / 1024d);
        float totalFileSizeMB = (float)(totalFileSize / 1000d / 1024d);
        // A zero total counts as complete, which gives 100% and a full bar instead of a division
        // by zero. For example, 1,024,000 of 2,048,000 bytes gives 0.5, which shows as 50% with
        // 1.00M/2.00M.
        float currentProgress = totalFileSizeMB == 0 ? 1 : currentSizeMB / totalFileSizeMB;
        m_labprogress.text = string.Format(SHOW_TEXT, (int)(currentProgress * 100), currentSizeMB, totalFileSizeMB);
        m_progressBar.sliderValue = currentProgress;
        if (isFinish)
        {
            PreloadAssetBundle();
        }
    }

    /// <summary>
    /// 预加载资源
    /// </summary>
    private void PreloadAssetBundle()
    {
        StartCoroutine(LoadAsset());
    }

    /// <summary>
    /// 等待加载游戏资源
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadAsset()
    {
        // Constant data is read only after the login asset set has finished loading.
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetByType(DownLoadAssetUtil.LoadTime.Login));
        //加载excle数据文件
        Singleton<ResourceManager>.Instance.LoadConstData();
        ChangeUIInterfaceNext();
    }

    protected override void ChangeUIInterfaceNext()
    {
        // FinishCallBack must be assigned before loading finishes, because invoking a null
        // delegate throws.
        FinishCallBack.Invoke();
    }
}
