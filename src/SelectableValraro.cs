/*
 * One costume entry in the selection row: it holds the costume data, drives its
 * CostumeLoaderManager, spins while active and darkens itself when the costume isn't owned. InitAs
 * must run before the loader's Start so that OnSetup catches the load-complete event. OnSetup then
 * puts the entry in its inactive state and applies the ownership shading.
 */
using UnityEngine;

public class SelectableValraro : MonoBehaviour {
  
  public const float STARTING_ANGLE = -30f;
  public const float SPIN_RATE = 90f;   // degrees per second
	/// <summary>
	/// Channel value of the near-black tint applied to unowned costumes.
	/// </summary>
	public const float BLACKNESS_RGB = 0.01f;

  public ValraroCostume valraroCostume;
  public GameObject costumeModel;
  public CostumeLoaderManager costumeLoader;
  public int coinPrice;

  private bool isSpinning;

  public void InitAs(ValraroCostume newCostumeData)
  {
    valraroCostume = newCostumeData;
    gameObject.name = "SelectableValraro (" + valraroCostume.name + ")";
    // price must be an integer string, or int.Parse throws.
    coinPrice = int.Parse(valraroCostume.price);
    costumeLoader.idToLoad = valraroCostume.id;
    costumeLoader.eventOnInitComplete += OnSetup;
  }

  private void OnSetup()
  {
    // Unsubscribes first, so the handler runs only once per InitAs.
    costumeLoader.eventOnInitComplete -= OnSetup;

    SetAsInactive();

    UpdateShadedOwnership();
  }

  void Update()
  {
    if (isSpinning)
    {
      // spin this model
      transform.RotateAround(costumeModel.transform.position, Vector3.up, SPIN_RATE * Time.deltaTime);
    }
  }

  public void UpdateShadedOwnership()
  {
    if (valraroCostume.isOwned)
    {
      costumeLoader.RestoreMaterials();
    }
    else
    {
      // Unowned costumes are tinted near black rather than hidden. Once the costume is owned,
      // RestoreMaterials brings back the cached look.
      costumeLoader.SetMaterialsColor(new Color(BLACKNESS_RGB, BLACKNESS_RGB, BLACKNESS_RGB));
    }
  }

  public Sprite GetSpriteFromResources(string id)
  {
    return Resources.Load<Sprite>("CostumeIcons/" + id);
  }

  public void StartSpinning()
  {
    isSpinning = true;
  }

  public void StopSpinning()
  {
    isSpinning = false;
    SetRotation(STARTING_ANGLE);
  }

	/// <summary>
	/// Sets the model's world rotation to an absolute angle about the vertical axis, so it replaces
	/// any spin built up on this object rather than adding to it.
	/// </summary>
	public void SetRotation(float f)
	{
    // reset to 0 rotation
    costumeModel.transform.rotation = Quaternion.identity;

    // rotate around the vertical axis by the given angle
    costumeModel.transform.RotateAround(costumeModel.transform.position, Vector3.up, f);
	}

  public void SetAsActive()
  {
    // Moves the whole model hierarchy to the Objects layer before spinning. SetAsInactive moves it
    // back to Background and resets the angle to STARTING_ANGLE.
    costumeModel.SetLayerRecursively(LayerMask.NameToLayer("Objects"));
    StartSpinning();
  }

  public void SetAsInactive()
  {
    costumeModel.SetLayerRecursively(LayerMask.NameToLayer("Background"));
    StopSpinning();
  }
}
