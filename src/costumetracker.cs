/*
 * Keeps the costume catalogue, the player's ownership and the equipped choice as ValraroCostume
 * objects, persisted as one JSON string in PlayerPrefs. Construction parses either the saved
 * string or the bundled resource and rebuilds the list. Each save rewrites the whole document.
 * PlayerData checks prices and ownership through this class before changing it.
 */
using System.Collections.Generic;

using SimpleJSON;
using UnityEngine;

public class CostumeTracker 
{
	public ValraroCostume equippedValraroCostume;
	public List<ValraroCostume> valraroCostumeData;

	public CostumeTracker()
	{
		this.LoadValraroCostumes();
	}

	private void LoadValraroCostumes()
	{
		// The first run seeds from the bundled ValraroCostumes resource; later runs read only the
		// saved copy, so catalogue edits do not reach saved players.
		bool hasSavedCostumes = PlayerPrefs.HasKey("mortycostumesowned");
		
		
		JSONNode rootNode;
		if (hasSavedCostumes)
		{
			rootNode = SimpleJSON.JSONNode.Parse(PlayerPrefs.GetString("mortycostumesowned"));
		}
		else
		{
			TextAsset text = Resources.Load<TextAsset>("ValraroCostumes");
			rootNode = SimpleJSON.JSONNode.Parse(text.text);
		}
		
		SetupCostumeData(rootNode);
		
		if (!hasSavedCostumes)
		{
			// Writes the seeded catalogue at once, so the next run takes the saved branch.
			SaveCostumeTracker();
		}
	}

	private void SetupCostumeData(JSONNode costumesNode)
	{
		// Reuses and clears an existing list, so a second call replaces the costumes rather than
		// adding duplicates.
		if (valraroCostumeData == null)
		{
			valraroCostumeData = new List<ValraroCostume>();
		}
		else
		{
			valraroCostumeData.Clear();
		}
		
		JSONNode listNode = costumesNode["list"];
		
		for (int i = 0; i < listNode.Count; i++)
		{
			// The fields are kept as strings; price is parsed to int only when checked or paid.
			string id = listNode[i]["id"];
			string desc = listNode[i]["description"];
			string name = listNode[i]["name"];
			string price = listNode[i]["price"];
			
			// Equipped state comes only from the root "equippedcostumeid", not from a per-item
			// flag; if no id matches, equippedValraroCostume stays null.
			bool isCostumeEquipped = id == costumesNode["equippedcostumeid"];
			bool isIDOwned = listNode[i]["isowned"].AsBool;

			ValraroCostume costumeToUse = new ValraroCostume(id, name, desc, price, isIDOwned, isCostumeEquipped);
			
			valraroCostumeData.Add(costumeToUse);
			
			if (isCostumeEquipped)
			{
				equippedValraroCostume = costumeToUse;
			}
		}
		
	}

	public void EquipCostume(string costumeID)
	{
		for (int i = 0; i < valraroCostumeData.Count; i++)
		{
			if (valraroCostumeData[i].id == costumeID)
			{
				// Sets the flag but does not clear the previous costume or change
				// equippedValraroCostume, so the saved equipped id stays the same.
				valraroCostumeData[i].isEquipped = true;
			}
		} 

		SaveCostumeTracker();
	}
	
	private void SaveCostumeTracker()
	{
		JSONNode rootNode = new JSONClass();

		// Throws if no costume is equipped, since equippedValraroCostume is then null.
		rootNode["equippedcostumeid"] = equippedValraroCostume.id;
		// Per-item isEquipped is not written; the root id alone carries the equipped costume.
		JSONNode arrayNode = new JSONArray();

		for (int i = 0; i < valraroCostumeData.Count; i++)
		{
			JSONNode cNode = new JSONClass();
			cNode["id"] = valraroCostumeData[i].id;
			cNode["name"] = valraroCostumeData[i].name;
			cNode["description"] = valraroCostumeData[i].description;
			cNode["price"] = valraroCostumeData[i].price;
			cNode["isowned"].AsBool = valraroCostumeData[i].isOwned;
			// In SimpleJSON an index of -1 appends, so the items keep their list order.
			arrayNode[-1] = cNode;
		}

		rootNode["list"] = arrayNode;

		Debug.Log("[CostumeTracker] SaveValraroCostumes: " +  rootNode.ToString());

		PlayerPrefs.SetString("mortycostumesowned",rootNode.ToString());	
	}

	public bool CanAffordCostume(string id, int playergold)
	{
		ValraroCostume costumeToCheck = GetCostume(id);

		if (costumeToCheck != null)
		{
			// int.Parse throws on a non-numeric price. Example: a price of "100" with 100 gold
			// returns true, since the check is inclusive.
			int priceToCheck = int.Parse(costumeToCheck.price);
		
			return priceToCheck <= playergold;
		}
		else
		{
			return false;
		}
	}

	public bool IsCostumeAlreadyOwned(string id)
	{
		ValraroCostume costumeToCheck = GetCostume(id);
		
		if (costumeToCheck != null)
		{
			return costumeToCheck.isOwned;
		}
		else
		{
			return false;
		}
	}
	
	
	public void SetCostumeIDAsOwned( string id, bool saveCostumeTracker = false )
	{
		Debug.Log("[CostumeTracker] SetCostumeIDAsOwned");
		ValraroCostume costumeToUse = GetCostume(id);
		
		// An unknown id is ignored, but the save below still runs if requested.
		if (costumeToUse != null)
		{
			costumeToUse.isOwned = true;
		}
		
		// Defaults to false, so callers must opt in to persisting ownership; PlayerData passes
		// true.
		if (saveCostumeTracker)
		{
			SaveCostumeTracker();
		}
	}
	
	public void SetCostumeIDAsEquipped( string id )
	{

		// un-equip previous costume
		this.equippedValraroCostume.isEquipped = false;
		
		// If id is not listed, equippedValraroCostume becomes null below.
		ValraroCostume costumeToUse = GetCostume(id);
		
		if (costumeToUse != null)
		{
			costumeToUse.isEquipped = true;
		}
		
		this.equippedValraroCostume = costumeToUse;

		SaveCostumeTracker();
	}

	/// <summary>
	/// Linear search that returns the first match, or null when no id matches.
	/// </summary>
	private ValraroCostume GetCostume(string id)
	{
		for (int i = 0; i < valraroCostumeData.Count; i++)
		{
			if (valraroCostumeData[i].id == id)
			{
				return valraroCostumeData[i];
			}
		}
		
		return null;
		
	}
}
