using UnityEngine;
using UnityEngine.UI;

public class GoldStockPopupAddon : MonoBehaviour
{
    public Text goldAmount, purpleStarAmount;

	// Update is called once per frame
	void Update ()
    {
        goldAmount.text = myUser.Gold.ToString();
        purpleStarAmount.text = myUser.PurpleStars.ToString();
	}
}
