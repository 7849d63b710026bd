using UnityEngine;

/// <summary>
/// Loads the eye and head textures named by costume id onto their meshes, then records the default
/// materials.
/// </summary>
public class CostumeLoader_Head : CostumeLoader 
{
	public MeshRenderer eyesMesh;
	public MeshRenderer headMesh;
	public MeshRenderer moustacheA;
	public MeshRenderer moustacheB;

	public Texture backupEyeTexture;
	
	public override void Load(string idToLoad)
	{
		LoadTextureOntoMesh(this.eyesMesh, "CostumeTextures/" + idToLoad + "Eyes");
		LoadTextureOntoMesh(this.headMesh, "CostumeTextures/" + idToLoad + "Head");
		
		UpdateDefaultMaterials();
	}
	
	private void LoadTextureOntoMesh( Renderer objectToApply, string resourceURL  )
	{
		
		Texture prefabToInstantiate = Resources.Load<Texture>(resourceURL);
		
		// Either mesh falls back to backupEyeTexture when its resource is missing, including the
		// head mesh.
		if (prefabToInstantiate == null)
		{
			objectToApply.material.mainTexture = this.backupEyeTexture;
			return;
		}
		
		objectToApply.material.mainTexture = prefabToInstantiate;
	}
}
