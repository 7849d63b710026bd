/*
 * Base for costume part loaders. Subclasses override Load, while this class recolours or replaces
 * the materials of every Renderer under the object and can put back a cached set. The cache in
 * defaultMaterials is filled by UpdateDefaultMaterials and reapplied by RestoreMaterials.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostumeLoader : MonoBehaviour
{
  protected List<RendererMaterial> defaultMaterials = new List<RendererMaterial>();

  protected class RendererMaterial
  {
    public Renderer renderer;
    public Material[] materials;

    public RendererMaterial(Renderer r, Material[] m)
    {
      renderer = r;
      materials = m;
    }

    /// <summary>
    /// Puts the cached material array back on the renderer and sets every colour to white.
    /// </summary>
    public void Restore()
    {
      renderer.materials = materials;
      for (int i = 0; i < materials.Length; i++)
      {
        materials[i].color = Color.white;
      }
    }
  }

  /// <summary>
  /// Does nothing here; subclasses load the part for the given costume id.
  /// </summary>
  public virtual void Load(string idToLoad)
  {

  }

  public virtual void SetMaterials(Material material)
  {
    Renderer[] renderers = GetComponentsInChildren<Renderer>();
    for (int i = 0; i < renderers.Length; i++)
    {
      // Each renderer ends up with a one-element array holding the same material.
      renderers[i].materials = new Material[] { material };
    }
  }

  public virtual void SetMaterialsColor(Color c)
  {
    Renderer[] renderers = GetComponentsInChildren<Renderer>();
    for (int i = 0; i < renderers.Length; i++)
    {
      // Covers every renderer found now, including any that are not in the cache.
      for (int v = 0; v < renderers[i].materials.Length; v++)
      {
        renderers[i].materials[v].color = c;
      }
    }
  }

  /// <summary>
  /// With an empty cache nothing changes.
  /// </summary>
  public void RestoreMaterials()
  {
    for (int i = 0; i < defaultMaterials.Count; i++)
    {
      defaultMaterials[i].Restore();
    }
  }

  /// <summary>
  /// Appends to the cache without clearing it, so a second call adds every renderer again.
  /// </summary>
  protected virtual void UpdateDefaultMaterials()
  {
    Renderer[] renderers = GetComponentsInChildren<Renderer>();
    for (int i = 0; i < renderers.Length; i++)
    {
      defaultMaterials.Add(new RendererMaterial(renderers[i], renderers[i].materials));
    }
  }
}
