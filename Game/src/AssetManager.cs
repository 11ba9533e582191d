/*
 * Resolves game assets for UI and gameplay. Materials set in the inspector serve fixed lookups,
 * while most getters turn a numeric ID into text and ask the shared ResourceManager singleton for
 * that asset in a named group. Load methods are coroutines that must finish before the matching
 * Get method asks for the same name, for example "Role/" + ID with "Game". LoadBeforeGame chains
 * these loads for the player and any battle or assist friend before play starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AssetManager : MonoBehaviour {

    #region Material

    //资源
    public UnityEngine.Material diamondMaterial;
    public UnityEngine.Material coinMaterial;
    public UnityEngine.Material tearMaterial;
    public UnityEngine.Material mailMaterial;
    public UnityEngine.Material goddessValueMaterial;
    public UnityEngine.Material treasureChestMaterial;

    /// <summary>
    /// Holds equipment materials in the slot order GetStaticEquipByID expects, so it needs at least
    /// eight entries.
    /// </summary>
    public UnityEngine.Material[] equipListMat;

    //帮助界面
    public UnityEngine.Material[] arrUIItemMat;

    //道具
    public UnityEngine.Material[] itemTextures;
    public UnityEngine.Material[] gains;

    /// <summary>
    /// The ID becomes the asset name, so ID 12 asks the RolePics group for asset "12"; the other
    /// ID-based getters follow the same pattern with their own group.
    /// </summary>
    public UnityEngine.Material GetRolePicMaterial(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.RolePics, constDataID.ToString());
    }

    public UnityEngine.Material GetRoleIconMaterial(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.RoleIcons, constDataID.ToString());
    }

    public UnityEngine.Material GetChipByID(int constDataChipID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.Chips, constDataChipID.ToString());
    }

    public UnityEngine.Material GetGameChipByID(int constDataChipID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.ChipInGame, constDataChipID.ToString());
    }

    /// <summary>
    /// Maps eight fixed equipment IDs to slots 0 to 7, e.g. 17 gives slot 2; any other ID falls
    /// through and returns null.
    /// </summary>
    public UnityEngine.Material GetStaticEquipByID(int constDataEquipID)
    {
        UnityEngine.Material result=null;
        switch(constDataEquipID)
        {
            case 6: result = equipListMat[0]; break;
            case 7: result = equipListMat[1]; break;
            case 17: result = equipListMat[2]; break;
            case 18: result = equipListMat[3]; break;
            case 28: result = equipListMat[4]; break;
            case 29: result = equipListMat[5]; break;
            case 39: result = equipListMat[6]; break;
            case 40: result = equipListMat[7]; break;
        }
        return result;
    }

    #endregion

    #region UI

    public UnityEngine.Material GetPetIconMaterial(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.PetIcons, constDataID.ToString());
    }

    public UnityEngine.Material GetPetPicMaterial(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.PetPics, constDataID.ToString());
    }

    public UnityEngine.Material GetRoleDieIcon(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.RoleDieIcons, constDataID.ToString());
    }

    public UnityEngine.Material GetRoleReviveIcon(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.RoleReviveIcons, constDataID.ToString());
    }

    /// <summary>
    /// Item IDs start at 1 and read one slot lower, so ID 1 reads slot 0; zero or negative IDs
    /// return null, and the ID must not exceed the array length.
    /// </summary>
    public UnityEngine.Material GetShopItemPic(int constDataID)
    {
        if (constDataID> 0)
            return itemTextures[constDataID - 1];
        return null;
    }

    //获取技能贴图
    public UnityEngine.Material GetSkillIcon(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.SkillIcons, constDataID.ToString());
    }

    public UnityEngine.Material GetSkillHighLightIcon(int constDataID)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(AssetDownloadName.SkillHighLightIcons, constDataID.ToString());
    }

    #endregion

    #region Texture

    //加载帮助界面UI的背景贴图
    public void LoadHelpTexture(string assetName, Action<UnityEngine.Material> callback)
    {
        // The asset sits under the Help/ prefix with sub-name "1"; the material arrives through
        // callback once the coroutine, run on this component, completes.
        assetName = "Help/" + assetName;
        StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetByName<UnityEngine.Material>(assetName, "1", callback));
    }

    //获取帮助界面UI的背景贴图
    public UnityEngine.Material GetUIHelpItemMaterial(int index)
    {
        // Indexes the inspector-set array directly, so index must lie within arrUIItemMat.
        return arrUIItemMat[index];
    }

    #endregion

    #region Prefab

    //加载角色Prefab  
    public IEnumerator LoadRolePrefab(int constDataID, bool isUI, Action<GameObject> callback)
    {
        // Roles come in two variants picked by isUI; GetRolePrefab builds the same pair, so both
        // calls must agree on ID and flag.
        string assetName = "Role/" + constDataID;
        string loadName = isUI ? "UI" : "Game";
        
        // Yielding the started coroutine lets a caller wait until the load ends.
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetByName<GameObject>(assetName, loadName, callback));
    }

    //获取角色Prefab
    public GameObject GetRolePrefab(int constDataID, bool isUI)
    {
        string assetName = "Role/" + constDataID;
        string loadName = isUI ? "UI" : "Game";

        return Singleton<ResourceManager>.Instance.GetAssetByName<GameObject>(assetName, loadName);
    }

    //加载宠物Prefab
    public IEnumerator LoadPetPrefab(int constDataID, Action<GameObject> callback)
    {
        string assetName = "Pet/" + constDataID;
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetByName<GameObject>(assetName, "1", callback));
    }

    //获取宠物Prefab
    public GameObject GetPetPrefab(int constDataID)
    {
        string assetName = "Pet/" + constDataID;
        return Singleton<ResourceManager>.Instance.GetAssetByName<GameObject>(assetName, "1");
    }

    //加载场景  
    public IEnumerator LoadScene(int constDataID)
    {
        string assetName = "Scene/" + constDataID;     
        
        // Loads by name alone, while GetScene reads sub-asset "1" under the same name.
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAsset(assetName));
    }

    //获取场景
    public GameObject GetScene(int constDataID)
    {
        string assetName = "Scene/" + constDataID;
        return Singleton<ResourceManager>.Instance.GetAssetByName<GameObject>(assetName, "1");
    }

    #endregion

    //游戏开始前的资源异步加载
    public IEnumerator LoadBeforeGame()
    {
        // Output data must exist before any load, so the local file is read when it is still
        // missing.
        if (Singleton<ResourceManager>.Instance.outputData == null)
        {
            Singleton<ResourceManager>.Instance.LoadLocalOutputFile();

        }

        Actor actor = SingletonSystem<GameData>.Instance.ActorData;
        // Loads run one after another with no callback, first the player's own role and pet in the
        // game variant.
        yield return StartCoroutine(LoadRolePrefab(actor.UseRoleID, false, null));
        yield return StartCoroutine(LoadPetPrefab(actor.UsePetID, null));
        // Friends are optional; a null battle or assist friend skips its pair of loads.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            yield return StartCoroutine(LoadRolePrefab(SingletonSystem<GameData>.Instance.BattleFriend.RoleID, false, null));
            yield return StartCoroutine(LoadPetPrefab(SingletonSystem<GameData>.Instance.BattleFriend.PetID, null));
        }
        if (SingletonSystem<GameData>.Instance.AssistFriend != null)
        {
            yield return StartCoroutine(LoadRolePrefab(SingletonSystem<GameData>.Instance.AssistFriend.RoleID, false, null));
            yield return StartCoroutine(LoadPetPrefab(SingletonSystem<GameData>.Instance.AssistFriend.PetID, null));
        }
    }

    #region 怪物

    public IEnumerator LoadMonster()
    {
        // The load uses the enum member's text as its name, while GetMonster passes the enum
        // itself plus the monster name.
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAsset(AssetDownloadName.Monster.ToString()));
    }

    public UnityEngine.GameObject GetMonster(string name)
    {
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.GameObject>(AssetDownloadName.Monster, name);
    }

    public IEnumerator LoadMonsterBoss(string name)
    {
        string assetName = "Boss/" + name;
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAsset(assetName));
    }

    public UnityEngine.GameObject GetMonsterBoss(string name)
    {
        string assetName = "Boss/" + name;
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.GameObject>(assetName, "1");
    }

    /// <summary>
    /// Boss2D entries are fetched as materials rather than prefabs, through GetMonsterBoss2D under
    /// the same prefix.
    /// </summary>
    public IEnumerator LoadMonsterBoss2D(string name)
    {
        string assetName = "Boss2D/" + name;
        yield return StartCoroutine(Singleton<ResourceManager>.Instance.LoadAsset(assetName));

    }

    public UnityEngine.Material GetMonsterBoss2D(string name)
    {
        string assetName = "Boss2D/" + name;
        return Singleton<ResourceManager>.Instance.GetAssetByName<UnityEngine.Material>(assetName, "1");
    }
    #endregion
}
