using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the costume the carousel has in front.
/// </summary>
public class ActiveValraroPanel : MonoBehaviour
{
  public Text nameText;
  public Text descriptionText;
  public Text priceText;

  public void SetPanelAs(ValraroCostume costume)
  {
    nameText.text = costume.name;
    descriptionText.text = costume.description;
    priceText.text = costume.price;
  }
}
