/*
 * Loads one costume id into five part loaders and forwards material changes to all of them. Start
 * loads and then raises eventOnInitComplete. Handlers added before Start, such as the one
 * SelectableValraro adds in InitAs right after the object is instantiated, therefore run once
 * loading is done.
 */
using System;
using UnityEngine;

public class CostumeLoaderManager : MonoBehaviour
{

  public String idToLoad;

  public CostumeLoader bodyLoader;

  public CostumeLoader hatLoader;

  public CostumeLoader weaponLoader;

  public CostumeLoader headLoader;

  public CostumeLoader faceLoader;
  /// <summary>
  /// Starts with an empty handler, so raising the event needs no null check.
  /// </summary>
  public event Action eventOnInitComplete = () => { };

  static System.Action dd;

  private void Start()
  {
    Load();
    eventOnInitComplete();
  }

  public void Load()
  {
    // An id set beforehand wins. Otherwise the equipped costume's id is used, and "00" when that
    // is empty too.
    if (String.IsNullOrEmpty(idToLoad))
    {
      idToLoad = PlayerData.GetInstance().costumeTracker.equippedValraroCostume.id;
      if (String.IsNullOrEmpty(idToLoad))
      {
        idToLoad = "00";//Default to normal valraro id.
      }
    }

    bodyLoader.Load(idToLoad);
    hatLoader.Load(idToLoad);
    weaponLoader.Load(idToLoad);
    headLoader.Load(idToLoad);
    faceLoader.Load(idToLoad);
  }

  public void SetMaterials(Material material)
  {
    bodyLoader.SetMaterials(material);
    hatLoader.SetMaterials(material);
    weaponLoader.SetMaterials(material);
    headLoader.SetMaterials(material);
    faceLoader.SetMaterials(material);
  }

  public void SetMaterialsColor(Color color)
  {
    bodyLoader.SetMaterialsColor(color);
    hatLoader.SetMaterialsColor(color);
    weaponLoader.SetMaterialsColor(color);
    headLoader.SetMaterialsColor(color);
    faceLoader.SetMaterialsColor(color);
  }

  public void RestoreMaterials()
  {
    bodyLoader.RestoreMaterials();
    hatLoader.RestoreMaterials();
    weaponLoader.RestoreMaterials();
    headLoader.RestoreMaterials();
    faceLoader.RestoreMaterials();
  }

  
  
}
