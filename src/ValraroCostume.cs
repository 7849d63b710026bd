/// <summary>
/// One costume of the catalogue; the price is kept as text and parsed where it is compared.
/// </summary>
public class ValraroCostume {

	public string id;
	public string name;
	public string description;
	public string price;
	public bool isOwned;
	public bool isEquipped;

	public ValraroCostume(string id, string name, string description, string price, bool isOwned, bool isEquipped){
		this.id = id;
		this.name = name;
		this.description = description;
		this.price = price;
		this.isOwned = isOwned;
		this.isEquipped = isEquipped;
	}
}
