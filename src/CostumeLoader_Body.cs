/*
 * Dresses the body from resources named by costume id. The body and hands take the same Body
 * texture, the cape takes its Cape texture, and an optional body prop prefab is attached under the
 * body mesh. A missing texture hides that renderer's object instead. Material overrides and the
 * recorded default materials are extended to every renderer under the cape, after the base
 * CostumeLoader's own handling.
 */
using UnityEngine;

public class CostumeLoader_Body : CostumeLoader 
{
	public MeshRenderer bodyMesh;
	public MeshRenderer handsMesh;
	public SkinnedMeshRenderer capeMesh;

	public override void Load(string idToLoad)
	{
		LoadTextureOntoMesh(this.bodyMesh, "CostumeTextures/" + idToLoad + "Body");
		LoadTextureOntoMesh(this.handsMesh, "CostumeTextures/" + idToLoad + "Body");
		
		LoadTextureOntoMesh(this.capeMesh, "CostumeTextures/" + idToLoad + "Cape");
		
		LoadPrefabOntoLocation("CostumeBodies/" + idToLoad + "Body");

		// Runs after the textures and the prop are in place, so the cape materials recorded below
		// already carry the new texture.
		UpdateDefaultMaterials();
	}

	public override void SetMaterials( Material material )
	{
		base.SetMaterials(material);

		Renderer[] renderers = this.capeMesh.GetComponentsInChildren<Renderer>();

		for (int i = 0; i < renderers.Length; i++)
		{
			renderers [i].materials = new Material[]{material};
		}

	}

	public override void SetMaterialsColor( Color c )	
	{
		base.SetMaterialsColor(c);

		Renderer[] renderers = this.capeMesh.GetComponentsInChildren<Renderer>();
		
		for (int j = 0; j < renderers.Length; j++)
		{
			for (int i = 0; i < renderers[j].materials.Length; i++)
			{
				renderers[j].materials [i].color = c;	
			}
		}
	}

	protected override void UpdateDefaultMaterials()
	{
		base.UpdateDefaultMaterials();

		Renderer[] renderers = this.capeMesh.GetComponentsInChildren<Renderer>();

		for (int i = 0; i < renderers.Length; i++)
		{
			defaultMaterials.Add(new RendererMaterial(renderers[i],renderers[i].materials));
		}
	}
	
	private void LoadPrefabOntoLocation( string resourceURL  )
	{
		GameObject prefabToInstantiate = Resources.Load<GameObject>(resourceURL);
		
		if (prefabToInstantiate == null)
		{
			return;
		}
		
		// Assigning transform.parent keeps the world pose, so the local scale is then reset and
		// CostumePropOffset sets the local position; the prefab must carry that component or this
		// throws.
		GameObject instantiatedSprite = Instantiate(prefabToInstantiate, Vector3.zero, Quaternion.identity) as GameObject;
		instantiatedSprite.transform.parent = this.bodyMesh.transform;
		instantiatedSprite.transform.localScale = Vector3.one;		
		instantiatedSprite.GetComponent<CostumePropOffset>().OffsetObject();
	}
	
	private void LoadTextureOntoMesh( Renderer objectToApply, string resourceURL  )
	{
		
		Texture prefabToInstantiate = Resources.Load<Texture>(resourceURL);
		
		if (prefabToInstantiate == null)
		{
			objectToApply.gameObject.SetActive(false);

			return;
		}

		objectToApply.material.mainTexture = prefabToInstantiate;
	}
}
