// Stand-in for the in-app billing service. There is no store here: every purchase answers unpaid
// and grants nothing.
using System;

public class InAppBilling {
	private static readonly InAppBilling instance = new InAppBilling();

	public static InAppBilling Instance {
		get { return instance; }
	}

	public void BuyProduct(string id) {
		Console.WriteLine("billing: " + id + " was not bought (no store in this build)");
	}
}
