using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the costume the carousel has in front, with the buy and equip buttons for it.
/// </summary>
public class ActiveValraroPanel : MonoBehaviour
{
  public Text nameText;
  public Text descriptionText;
  public Text priceText;
  public Text coinsText;
  public Button buyButton;
  public Button equipButton;
  public CharacterSelectionSpawner characterSelectionSpawner;

  private ValraroCostume _costume;

  void Awake()
  {
    buyButton.onClick.AddListener(BuyCostume);
    equipButton.onClick.AddListener(EquipCostume);
  }

  public void SetPanelAs(ValraroCostume costume)
  {
    _costume = costume;
    nameText.text = costume.name;
    descriptionText.text = costume.description;
    priceText.text = costume.price;
    coinsText.text = PlayerData.GetInstance().playerCoins.ToString();
    // Buy is offered for unowned costumes, equip for owned ones not yet worn.
    buyButton.gameObject.SetActive(!costume.isOwned);
    equipButton.gameObject.SetActive(costume.isOwned && !costume.isEquipped);
  }

  public void BuyCostume()
  {
    PlayerData.GetInstance().TryToBuyCostume(_costume.id);
    characterSelectionSpawner.UpdateAlphas();
    SetPanelAs(_costume);
  }

  public void EquipCostume()
  {
    PlayerData.GetInstance().TryToEquipCostume(_costume.id);
    characterSelectionSpawner.UpdateAlphas();
    SetPanelAs(_costume);
  }
}
