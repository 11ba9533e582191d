using UnityEngine;

/// <summary>
/// Sheep fish (HP).
/// </summary>
public class SheepFishHp : BaseHp 
{
    /// <summary>
    /// 血量框贴图.
    /// </summary>
    public GameObject m_objTexture;

    /// <summary>
    /// 初始化血量 total 总血量.
    /// </summary>
    public void Init(int total)
    {
        m_nTotalHp = total;
        m_nCurHp = total;

        // The shader is swapped by name before "_Float" is set so that the property exists on the
        // material.
        m_mrCache.material.shader = Shader.Find("Slider");

        // 初始化血量控制框
        m_mrCache.material.SetFloat("_Float", 0f);
    }

    /// <summary>
    /// Zero HP.
    /// </summary>
    public void Zero()
    {
        // This hides only the texture object; the HP values are left as they are.
        m_objTexture.SetActive(false);
    }
}
