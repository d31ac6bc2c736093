/*
 * When clicked, asks InAppBilling to buy the product whose id is in idBuy.
 */
using UnityEngine;

public class BuyButton : Button {

	public string idBuy = string.Empty;

	public override void onClick() {
		InAppBilling inAppBilling = InAppBilling.Instance;
		
		inAppBilling.BuyProduct(idBuy);
	}


}
