/*
 * Brings local asset bundles in line with a list fetched from the server. StartDownload loads the
 * saved local list, then downloads the new one, and on failure the message box retries it. Once
 * the new list arrives, DownLoadAsset compares both lists and, entry by entry, downloads added or
 * changed bundles and drops deleted ones, saving the local list after each entry. Progress goes to
 * the caller's ProgressCallback, combining finished bytes with the running file's share, and a
 * last call reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadAssetManager: Singleton <LoadAssetManager>
{
    private DownLoadAssetUtil.OutPutData mNewOutputeData;

    /// <summary>
    /// Arguments in order: whether all work is done, bytes done so far, total bytes to fetch, a
    /// name, and the current file's progress from 0 to 1.
    /// </summary>
    public delegate void ProgressCallback(bool isFinish, long currentSize, long totalSize, string fileName, float progress);
    private ProgressCallback mProgressCallback;
    private int mTotalCount = 0;
    private int mCurrentIndex = 0;
    private long mCurrentSize;
    private long mTotalSize = 0;
    private DownLoadAssetUtil.OutPutAssetData mCurrentAssetData;

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Saving on pause keeps the entries recorded so far on disk if the app is closed while
            // in the background.
            ResourceManager.Instance.SaveOutputFile();
        }
    }


    public void StartDownload(ProgressCallback progressCallback)
    {
        mProgressCallback = progressCallback;
        LoadData();
    }

    void LoadData()
    {
        //1、加载本地资源文件
        ResourceManager.Instance.LoadLocalOutputFile();//首次使用的时候Output文件不存在

        //2、下载新的配置文件
        DownloadOutputData();
    }

    void DownloadOutputData()
    {
        StartCoroutine(ResourceManager.Instance.DownloadAssetOutputFile(DownloadOutputCallback));
    }

    /// <summary>
    /// An empty message means the download succeeded. On failure the message is logged and the
    /// network error box is shown; its OK downloads the list again.
    /// </summary>
    void DownloadOutputCallback(string message, DownLoadAssetUtil.OutPutData outputeData)
    {
        if (string.IsNullOrEmpty(message))
        {
            mNewOutputeData = outputeData;
            StartCoroutine(DownLoadAsset());
        }
        else
        {
            Debug.Log(message);
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, "网络异常,建议确认网络通畅后重试.", "OK", DownloadOutputData);
        }
    }


    IEnumerator DownLoadAsset()
    {
        //1、比较服务器和本地配置文件 获取需要添加，修改和删除的数据
        Dictionary<string, DownLoadAssetUtil.HandleState> dic = DownLoadAssetUtil.CompareState(ResourceManager.Instance.outputData, mNewOutputeData, out mTotalCount, out mTotalSize);

        //2、循环处理
        if (ResourceManager.Instance.outputData == null)
        {
            // With no local list yet, an empty one is created to receive the entries.
            ResourceManager.Instance.outputData = new DownLoadAssetUtil.OutPutData();
        }
        DownLoadAssetUtil.OutPutData currentOutputData = ResourceManager.Instance.outputData;
        // When nothing differs the loop is skipped, but the cleanup and the final callback below
        // still run.
        if (mTotalCount > 0)
        {
            //下载总进度
            mCurrentSize = 0;
            mCurrentIndex = 0;

            foreach (KeyValuePair<string, DownLoadAssetUtil.HandleState> pair in dic)
            {
                mCurrentAssetData = null;

                // Deleted keys are absent from the new list, so mCurrentAssetData stays null for
                // them; only Add and Update read it.
                if (mNewOutputeData.outputAssetDatas.ContainsKey(pair.Key))
                {
                    mCurrentAssetData = mNewOutputeData.outputAssetDatas[pair.Key];
                }

                switch (pair.Value)
                {
                    case DownLoadAssetUtil.HandleState.Add:
                        {
                            string path = DownLoadAssetUtil.GetTargetPath(string.Empty, string.Empty, mCurrentAssetData.assetBundleType, mCurrentAssetData.name);
                            yield return StartCoroutine(ResourceManager.Instance.Download(path, DownloadAssetCallback));
                        }
                        // The local record changes only after the download coroutine has finished.
                        // Dictionary.Add throws if the key is already in the local list.
                        currentOutputData.outputAssetDatas.Add(pair.Key, mCurrentAssetData);
                        mCurrentIndex += 1;
                        mCurrentSize += mCurrentAssetData.size;
                        break;

                    case DownLoadAssetUtil.HandleState.Delete:
                        // Delete only drops the record and adds nothing to the index or byte
                        // counters.
                        currentOutputData.outputAssetDatas.Remove(pair.Key);
                        break;

                    case DownLoadAssetUtil.HandleState.Update:
                        {
                            string path = DownLoadAssetUtil.GetTargetPath(string.Empty, string.Empty, mCurrentAssetData.assetBundleType, mCurrentAssetData.name);
                            yield return StartCoroutine(ResourceManager.Instance.Download(path, DownloadAssetCallback));
                        }
                        currentOutputData.outputAssetDatas[pair.Key] = mCurrentAssetData;
                        mCurrentIndex += 1;
                        mCurrentSize += mCurrentAssetData.size;
                        break;
                }

                //3、实时保存文件
                currentOutputData.Version = mNewOutputeData.Version;
                ResourceManager.Instance.SaveOutputFile();
            }
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (mProgressCallback != null)
        {
            mProgressCallback(true, mCurrentSize, mTotalSize, name, 1);
        }
    }

    //资源下载进度回调函数
    public void DownloadAssetCallback(string name, float progress)
    {
        if (mProgressCallback != null)
        {
            // Example: with 300 bytes of finished files and a 200-byte file at progress 0.5, this
            // reports 300 + 100 = 400. mCurrentSize grows only after a file ends, so no bytes are
            // counted twice.
            long downloadSize = mCurrentSize + (long)(progress * mCurrentAssetData.size);
            mProgressCallback(false, downloadSize, mTotalSize, name, progress);
        }
    }
}
