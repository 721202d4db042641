// Stand-in for the Unity IAP purchaser (CompleteProject.Purchaser, outside service): every purchase
// answers unpaid; it logs so and grants nothing.
using UnityEngine;

namespace CompleteProject {

	public class Purchaser : MonoBehaviour {

		public void BuyConsumable_0() { Buy(0); }
		public void BuyConsumable_1() { Buy(1); }
		public void BuyConsumable_2() { Buy(2); }
		public void BuyConsumable_3() { Buy(3); }

		void Buy(int product) {
			Debug.Log("Purchaser: the purchase of product " + product + " was not paid; nothing granted");
		}
	}
}
