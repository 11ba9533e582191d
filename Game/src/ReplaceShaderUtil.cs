using UnityEngine;

/// <summary>
/// Bundled models and materials may carry shaders built for another platform; each one gets the
/// local shader of the same name (Shader.Find). One that is not found is left as it was.
/// </summary>
public static class ReplaceShaderUtil
{
    public static void ReplaceGameObject(GameObject obj)
    {
        if (obj == null)
            return;
        foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
            ReplaceMaterial(renderer.sharedMaterial);
    }

    public static void ReplaceMaterial(Material material)
    {
        if (material == null || material.shader == null)
            return;
        Shader shader = Shader.Find(material.shader.name);
        if (shader != null)
            material.shader = shader;
    }
}
