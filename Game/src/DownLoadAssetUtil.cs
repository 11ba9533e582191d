using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The patch manifest (OUT_PUT_FILE_NAME) and the bundles it lists. The manifest is plain text,
/// one item a line:
///   line 1:       the manifest version, e.g. 3
///   other lines:  name,hash,size,type,loadTime   e.g. Role/1,9f2c01,20480,Bundle,Game
///                 (empty lines are skipped)
/// name is the file's path below the patch URL and below the local data folder; hash changes when
/// the file changes; size is in bytes; type is Bundle or Path (a plain file such as
/// MWK_GAMEDATA.spk, never opened as a bundle); loadTime is Login or Game. Columns left out take
/// 0, Bundle and Login.
/// </summary>
public static class DownLoadAssetUtil
{
    public const string OUT_PUT_FILE_NAME = "OutPutFile.txt";

    public enum HandleState { Add, Delete, Update }
    public enum AssetBundleType { Bundle, Path }
    public enum LoadTime { Login, Game }

    public class OutPutAssetData
    {
        public string name;
        public string hash;
        public long size;
        public AssetBundleType assetBundleType;
        public LoadTime loadTime;
    }

    public class OutPutData
    {
        public string Version = string.Empty;
        // Keyed by OutPutAssetData.name.
        public Dictionary<string, OutPutAssetData> outputAssetDatas = new Dictionary<string, OutPutAssetData>();
    }

    /// <summary>
    /// The objects of one opened bundle, loaded by name on first use and kept until Dispose.
    /// </summary>
    public class AssetReference
    {
        public string name;
        private AssetBundle mBundle;
        private Dictionary<string, UnityEngine.Object> mObjects = new Dictionary<string, UnityEngine.Object>();

        public AssetReference(string name, AssetBundle bundle)
        {
            this.name = name;
            mBundle = bundle;
        }

        public UnityEngine.Object Load(string objName)
        {
            UnityEngine.Object obj;
            if (!mObjects.TryGetValue(objName, out obj) && mBundle != null)
                mObjects[objName] = obj = mBundle.Load(objName);
            return obj;
        }

        public IEnumerator LoadAsync(string objName, Type type)
        {
            if (!mObjects.ContainsKey(objName) && mBundle != null)
                mObjects[objName] = mBundle.Load(objName, type);
            yield break;
        }

        public void Dispose()
        {
            mObjects.Clear();
            mBundle = null;
        }
    }

    public static AssetReference AssetBundleToAssetData(string name, AssetBundle bundle)
    {
        return new AssetReference(name, bundle);
    }

    /// <summary>
    /// root, folder and name joined by '/', empty parts left out; both types keep the name as is.
    /// </summary>
    public static string GetTargetPath(string root, string folder, AssetBundleType type, string name)
    {
        string path = string.IsNullOrEmpty(root) ? string.Empty : root.TrimEnd('/');
        foreach (string part in new string[] { folder, name })
        {
            if (!string.IsNullOrEmpty(part))
                path = (path.Length == 0 ? string.Empty : path + "/") + part.Trim('/');
        }
        return path;
    }

    /// <summary>
    /// What turns oldData (null: nothing local yet) into newData: Add for a new name, Update for
    /// a changed hash, Delete for a name no longer listed. count is the number of entries, size
    /// the bytes to download.
    /// </summary>
    public static Dictionary<string, HandleState> CompareState(OutPutData oldData, OutPutData newData, out int count, out long size)
    {
        Dictionary<string, HandleState> states = new Dictionary<string, HandleState>();
        size = 0;
        if (oldData == null)
            oldData = new OutPutData();
        if (newData == null)
            newData = new OutPutData();
        foreach (OutPutAssetData asset in newData.outputAssetDatas.Values)
        {
            OutPutAssetData old;
            if (!oldData.outputAssetDatas.TryGetValue(asset.name, out old))
                states[asset.name] = HandleState.Add;
            else if (old.hash != asset.hash)
                states[asset.name] = HandleState.Update;
            else
                continue;
            size += asset.size;
        }
        foreach (string name in oldData.outputAssetDatas.Keys)
        {
            if (!newData.outputAssetDatas.ContainsKey(name))
                states[name] = HandleState.Delete;
        }
        count = states.Count;
        return states;
    }

    public static OutPutData FormateImportText(string text)
    {
        OutPutData data = new OutPutData();
        string[] lines = (text ?? string.Empty).Split('\n');
        data.Version = lines[0].Trim();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cols = lines[i].Split(',');
            OutPutAssetData asset = new OutPutAssetData();
            asset.name = cols[0].Trim();
            if (asset.name.Length == 0)
                continue;
            asset.hash = cols.Length > 1 ? cols[1].Trim() : string.Empty;
            if (cols.Length > 2)
                long.TryParse(cols[2].Trim(), out asset.size);
            if (cols.Length > 3)
                Enum.TryParse(cols[3].Trim(), true, out asset.assetBundleType);
            if (cols.Length > 4)
                Enum.TryParse(cols[4].Trim(), true, out asset.loadTime);
            data.outputAssetDatas[asset.name] = asset;
        }
        return data;
    }

    public static string FormateExportText(OutPutData data)
    {
        if (data == null)
            return string.Empty;
        StringBuilder text = new StringBuilder();
        text.Append(data.Version).Append('\n');
        foreach (OutPutAssetData asset in data.outputAssetDatas.Values)
            text.Append(asset.name).Append(',').Append(asset.hash).Append(',').Append(asset.size).Append(',')
                .Append(asset.assetBundleType).Append(',').Append(asset.loadTime).Append('\n');
        return text.ToString();
    }
}
