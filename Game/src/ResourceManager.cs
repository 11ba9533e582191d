/*
 * Keeps the game's local data in the persistent data folder and loads it from there. The packed
 * constant-data file is copied out of the app package on first run and then read into
 * MWKConstData. Asset bundles are downloaded from DownloadURL and saved under the same relative
 * paths. An output file lists every known bundle with its type and load time. Its parsed form in
 * outputData must be set, by LoadLocalOutputFile or directly, before LoadAsset, LoadAssetByType or
 * ClearAssetMemory run. Loaded bundles become AssetReference entries in mAssetDatas, keyed by
 * name, and stay there until UnLoadAsset removes them.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// 获得资源：
/// 游戏里：FromLocalBundle(local Bundle) -> PreloadBundle(StreamingAssetPath BundleOnly)
/// </summary>
public class ResourceManager : Singleton<ResourceManager> {

    private const string CONSTDATA_RELATE_PATH = "MWK_GAMEDATA.spk";
    public string DownloadURL;

	//StreamingAssetPath
    private string PreloadDataPath
    {
        get
        {
            // Builds a jar URL into the application archive's assets folder, which is where
            // StreamingAssets sit on Android; it is only usable through WWW, not File.
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
    }

    public string AssetDataPath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    public string AssetDataPathURL
    {
        get
        {
            return (Application.persistentDataPath.StartsWith("/") ? "file://" : "file:/") + Application.persistentDataPath;
        }
    }


    public DownLoadAssetUtil.OutPutData outputData;

    //如果对象已经生成,不会再读流
    Dictionary<string, DownLoadAssetUtil.AssetReference> mAssetDatas = new Dictionary<string, DownLoadAssetUtil.AssetReference>();

    public ResourceManager()
    {

    }


    public bool isPreload
    {
        get
        {
            // True only when the reader exists and has read at least one table; PreloadConstData
            // uses this to skip repeat work.
            if (MWKConstData.Reader != null)
                return MWKConstData.Reader.Tables.Length > 0;

            return false;
        }
    }



    public void EditorPreloadConstData()
    {
    }

    public IEnumerator PreloadConstData()
    {
        if (isPreload)
            yield break;


        string assetPath = GetLocalAssetPath(CONSTDATA_RELATE_PATH);


        // The package copy is taken only when no persistent copy exists, so a newer downloaded
        // file in the persistent folder is never replaced here.
        bool isExit = File.Exists(assetPath);
        if (!isExit)
        {
            WWW www = new WWW(GetPreloadPath(CONSTDATA_RELATE_PATH));
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //存储资源-如果以前存过，就不会覆盖
                SaveAssetData(CONSTDATA_RELATE_PATH, www.bytes);
            }
            else
                Debug.LogError(www.error);

        }

        // Runs even if the copy failed; a missing or unreadable file then shows up as zero tables
        // and the error log below.
        MWKConstData.Reader.Load(assetPath);
        if (MWKConstData.Reader.Tables.Length == 0)
            Debug.LogError("can not Read ConstData!" + assetPath);
        else
            Debug.Log("Load ConstData Success!tables count = " + MWKConstData.Reader.Tables.Length);

    }


    public void LoadConstData()
    {
        // Reads straight from the persistent folder with no package fallback, so the file must
        // already have been copied or downloaded.
        string assetPath = GetLocalAssetPath(CONSTDATA_RELATE_PATH);

        Debug.Log(assetPath);

        // Clears first so tables from an earlier load don't mix with the new ones.
        MWKConstData.Clear();
        //二进制流都可
        MWKConstData.Reader.Load(assetPath);
        if (MWKConstData.Reader.Tables.Length == 0)
            Debug.LogError("can not Read ConstData!" + assetPath);
        else
            Debug.Log("Load ConstData Success!tables count = " + MWKConstData.Reader.Tables.Length);
    }


    #region 加载
	
	public delegate void DownloadCallback(string name, float progress);

    /// <summary>
    /// 下载Ab包
    /// </summary>
    /// <param name="relatePath">文件相对路径(AssetPath)</param>
    /// <returns></returns>
    public IEnumerator Download(string relatePath, DownloadCallback progressCallback)
    {
        string fullURL = DownloadURL + relatePath;

        WWW www = new WWW(fullURL);


        // Reports progress once per frame until the request finishes; the callback gets the
        // relative path so one handler can serve several downloads.
        while (!www.isDone)
        {
            if (progressCallback != null)
                progressCallback(relatePath, www.progress);

            //不等一帧会CrC校验不通过？？？
            yield return 0;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(fullURL + "=>" + www.error);
            // On error nothing is saved and no final progress is reported.
            yield break;
        }

        //存储资源-如果以前存过，就覆盖
        SaveAssetData(relatePath, www.bytes);

        // WWW may open the downloaded bytes as a bundle; the file is already on disk, so that
        // bundle and its objects are unloaded right away.
        if (www.assetBundle != null)
            www.assetBundle.Unload(true);
		
		
        if (progressCallback != null)
            progressCallback(relatePath, www.progress);
    }

    public delegate void DownloadOutputFileCallback(string errorMessage, DownLoadAssetUtil.OutPutData outputData); 
    /// <summary>
    /// 下载服务器上的输出文件-便于之后加载
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator DownloadAssetOutputFile(DownloadOutputFileCallback callback)
    {
        // The tick count makes each URL unique, so a cache along the way can't return an older
        // copy of the list.
        string fullURL = DownloadURL + DownLoadAssetUtil.OUT_PUT_FILE_NAME + "?p=" + DateTime.Now.Ticks;
        Debug.Log(fullURL);
        WWW www = new WWW(fullURL);

        DownLoadAssetUtil.OutPutData newOutputData = null;
        yield return www;
        {
            if (string.IsNullOrEmpty(www.error))
            {
                // The parsed data is only handed to the callback; outputData is left unchanged, so
                // the caller decides whether to adopt the new list.
                newOutputData = DownLoadAssetUtil.FormateImportText(www.text);
            }
        }


        if (callback != null)
            callback(www.error,newOutputData);
    }

    /// <summary>
    /// Writes the in-memory outputData back as UTF-8 text, so LoadLocalOutputFile can read it on
    /// the next start.
    /// </summary>
    public void SaveOutputFile()
    {
        string t = DownLoadAssetUtil.FormateExportText(outputData);
        byte[] bytes = Encoding.UTF8.GetBytes(t);

        SaveAssetData(DownLoadAssetUtil.OUT_PUT_FILE_NAME, bytes);
    }

    /// <summary>
    /// 加载本地资源输出文件-绝对必须的资源
    /// </summary>
    public void LoadLocalOutputFile()
    {
        //!!!:在启动游戏时，直接从Persisten加载
        string path = GetLocalAssetPath(DownLoadAssetUtil.OUT_PUT_FILE_NAME);

        // With no local list, outputData stays as it was, possibly null, and later bundle loads
        // must not rely on it.
        if (!File.Exists(path))
        {
            Debug.Log(path);
            return;
        }

        Debug.LogWarning(path);

        using (StreamReader sr = File.OpenText(path))
        {
            if (sr != null)
            {
                Debug.LogWarning("local");

                string infotext = sr.ReadToEnd();

                outputData = DownLoadAssetUtil.FormateImportText(infotext);

                //这里不存，就存不到了。在核对完资源之后存

            }
        }
    }

    /// <summary>
    /// 存储下载的素整
    /// </summary>
    /// <param name="relatePath"></param>
    /// <param name="datas"></param>
    private void SaveAssetData(string relatePath, byte[] datas)
    {
        // FileMode.Create makes a new file or truncates an existing one, so any earlier copy at
        // this path is overwritten, and missing folders are created first.
        string fileName = GetLocalAssetPath(relatePath);
        string key = Path.GetDirectoryName(fileName);
        if (!Directory.Exists(key))
        {
            Directory.CreateDirectory(key);
        }
        using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
        {
            fileStream.Write(datas, 0, datas.Length);
            fileStream.Close();
        }
        

    }
    /// <summary>
    /// 删除所有本地资源-并回复初始化
    /// </summary>
    public void DeleteAllLocalData()
    {
        // Deletes only this single text file; downloaded bundles and the constant-data file stay
        // on disk.
        string temp = AssetDataPath + "/OutPutFile.txt";
        Debug.LogWarning(temp);
        if (File.Exists(temp))
            File.Delete(temp);

    }
    #endregion


    #region 下载管理


    /// <summary>
    /// 加载/获取Asset-带回调-
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="loadName"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator LoadAssetAsyncByName<T>(AssetDownloadName assetName, string loadName, Action<T> callback) where T : UnityEngine.Object
    {
        // The enum member's name is the dictionary key, so a member named Ui looks up the entry
        // "Ui".
        string assetStr = Enum.GetName(typeof(AssetDownloadName), assetName);
        if (!mAssetDatas.ContainsKey(assetStr))
        {
            // If LoadAsset adds nothing (the name is not in the manifest, or the read failed), the
            // callback receives null.
            yield return StartCoroutine(LoadAsset(assetStr));
        }
        if (!mAssetDatas.ContainsKey(assetStr))
        {
            if (callback != null)
                callback(null);
            yield break;
        }
        // Loads the named object asynchronously first, so the synchronous lookup below can then
        // find it in the reference.
        yield return StartCoroutine(mAssetDatas[assetStr].LoadAsync(loadName, typeof(T)));

        T o = GetAssetByName<T>(assetName, loadName);
        if (callback != null)
            callback(o);
    }
    /// <summary>
    /// 加载/获取Asset-带回调-
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="loadName"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator LoadAssetByName<T>(string assetName, string loadName, Action<T> callback) where T : UnityEngine.Object
    {
        // Unlike the enum overload, a failed LoadAsset isn't checked here; GetAssetByName then
        // returns null to the callback.
        if (!mAssetDatas.ContainsKey(assetName))
        {
            yield return StartCoroutine(LoadAsset(assetName));
        }

        T o = GetAssetByName<T>(assetName, loadName);
        if (callback != null)
            callback(o);
    }

    /// <summary>
    /// 加载文件
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public IEnumerator LoadAsset(string assetName)
    {
        //是真的 已经存在
        if (mAssetDatas.ContainsKey(assetName))
        {
            Debug.LogWarning(assetName + "; LoadAsset has Load !");
        }
        else
        {
            //不存在Asset资源,我也没办法..
            if (!outputData.outputAssetDatas.ContainsKey(assetName))
                yield break;

            DownLoadAssetUtil.OutPutAssetData assetData = outputData.outputAssetDatas[assetName];

            //AssetName构造启动地址
            var path = DownLoadAssetUtil.GetTargetPath(AssetDataPathURL, "", assetData.assetBundleType, assetData.name);
            WWW www = new WWW(path);
            yield return www;
            //assetBundle会重复创建？？
            if (string.IsNullOrEmpty(www.error))
            {
                //读取之前判断资源是否存在----***避免重复读资源
                if (!mAssetDatas.ContainsKey(assetName))
                {
                    AssetBundle ab = www.assetBundle;

                    //将bundle 转化为--自定义管理的--文件
                    DownLoadAssetUtil.AssetReference ad = DownLoadAssetUtil.AssetBundleToAssetData(gameObject.name, ab);

                    //保存对资源的引用
                    mAssetDatas.Add(assetName, ad);

                    //卸载bundle！
                    ab.Unload(false);
                }
            }
            else
            {
                Debug.LogError(www.error);
                yield break;
            }

        }
    }

    public void UnLoadAsset(string assetName)
    {
        if (mAssetDatas.ContainsKey(assetName))
        {
            // Dispose runs before removal so the reference can free what it holds; unknown names
            // are ignored.
            mAssetDatas[assetName].Dispose();
            mAssetDatas.Remove(assetName);
        }
    }

    public T GetAssetByName<T>(AssetDownloadName assetName, string loadName) where T : UnityEngine.Object
    {
        string assetStr = Enum.GetName(typeof(AssetDownloadName), assetName);
        return GetAssetByName<T>(assetStr, loadName);
    }

    /// <summary>
    /// 通过名称来读取资源-必须自行转换
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="loadName"></param>
    /// <returns></returns>
    public T GetAssetByName<T>(string assetName, string loadName) where T : UnityEngine.Object
    {
        if (mAssetDatas.ContainsKey(assetName))
        {
            // The cast with "as" gives null when the object is missing or of another type than T.
            T loadObj = mAssetDatas[assetName].Load(loadName) as T;

            //模型/材质 自动进行shader转换
            if (loadObj is GameObject)
            {
                ReplaceShaderUtil.ReplaceGameObject(loadObj as GameObject);
            }
            else if (loadObj is Material)
            {
                ReplaceShaderUtil.ReplaceMaterial(loadObj as Material);
            }

            return loadObj;
        }
        return null;
    }


    /// <summary>
    /// 根据加载类型-AwakeBundle或者FirstBundle 读取Bundle-用于在StartUpScene中进行预读取
    /// </summary>
    /// <param name="loadTime"></param>
    /// <returns></returns>
    public IEnumerator LoadAssetByType(DownLoadAssetUtil.LoadTime loadTime)
    {
        // The values are copied into a list first, so no dictionary enumerator stays open across
        // the yields below.
        List<DownLoadAssetUtil.OutPutAssetData> datas = new List<DownLoadAssetUtil.OutPutAssetData>();
        foreach (KeyValuePair<string, DownLoadAssetUtil.OutPutAssetData> o in outputData.outputAssetDatas)
        {
            datas.Add(o.Value);
        }

        for (int i = 0; i < datas.Count; i++)
        {
            //只加载需要的--bundle/prefab
            if (datas[i].loadTime == loadTime && datas[i].assetBundleType != DownLoadAssetUtil.AssetBundleType.Path)
            {
                yield return StartCoroutine(LoadAsset(datas[i].name));
            }

        }
    }

    /// <summary>
    /// 释放指定loadTime的资源
    /// </summary>
    /// <param name="loadTime"></param>
    public void ClearAssetMemory(DownLoadAssetUtil.LoadTime loadTime)
    {
        // The heap sizes are logged before and after, so the effect of the release can be
        // compared.
        Debug.Log("MonoHeapSize=" + Profiler.GetMonoHeapSize());
        Debug.Log("GetMonoUsedSize=" + Profiler.GetMonoUsedSize());

        foreach (KeyValuePair<string, DownLoadAssetUtil.OutPutAssetData> o in outputData.outputAssetDatas)
        {
            if(o.Value.loadTime == loadTime)
            {
                // Unloads by each entry's name, the same value LoadAssetByType passes to
                // LoadAsset.
                UnLoadAsset(o.Value.name);
            }

        }

        // Objects no longer referenced are released by Unity, and then the managed garbage is
        // collected.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        Debug.Log("MonoHeapSize=" + Profiler.GetMonoHeapSize());
        Debug.Log("GetMonoUsedSize=" + Profiler.GetMonoUsedSize());
    }



    /// <summary>
    /// PreloadBundle
    /// </summary>
    /// <param name="fileRelatePath"></param>
    /// <returns></returns>
    private string GetPreloadPath(string fileRelatePath)
    {
        string path = PreloadDataPath + fileRelatePath;
        return path;
    }

    /// <summary>
    /// LocalBundle
    /// </summary>
    /// <param name="fileRelatePath"></param>
    /// <returns></returns>
    private string GetLocalAssetPath(string fileRelatePath)
    {
        // AssetDataPath already ends in "/", so relative paths are passed without a leading slash.
        string path = AssetDataPath + fileRelatePath;
        return path;
    }




    #endregion
}

