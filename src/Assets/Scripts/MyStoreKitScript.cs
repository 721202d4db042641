/*
 * Wraps Google in-app billing for products listed in the Inspector. Awake builds itemList from the
 * Android products, Store buys one by its index in that list, and ReStore queries the inventory
 * for all of them. Billing events are handled only while the component is enabled, and results go
 * to sendMessageObject by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MyStoreKitScript : MonoBehaviour {

	[SerializeField]
	private GameObject sendMessageObject;

	[SerializeField]
	private List<ItemProductId> allItemList = new List<ItemProductId>();

	/// <summary>
	/// Holds only the Android products, and its order defines the index used by Store and sent with
	/// OnStoreCompletion.
	/// </summary>
	private List<ItemProductId> itemList = new List<ItemProductId>();

	[SerializeField]
	private string publicKey = string.Empty;

	[Serializable]
	private class ItemProductId{
		public bool isTest;
		public string id = string.Empty;
		public bool android = true;
		public bool iphone = true;
	}

	private void Log(string log){
	}

	private void StoreCompletion(int index){
		if(sendMessageObject != null){
			sendMessageObject.SendMessage("OnStoreCompletion",index,SendMessageOptions.DontRequireReceiver);
		}
	}
	private void StoreCansel(){
		if(sendMessageObject != null){
			sendMessageObject.SendMessage("OnStoreCansel",SendMessageOptions.DontRequireReceiver);
		}
	}
	private void StoreFail(){
		if(sendMessageObject != null){
			sendMessageObject.SendMessage("OnStoreFail",SendMessageOptions.DontRequireReceiver);
		}
	}

	
	/// <summary>
	/// Linear search by exact id. It returns -1 when nothing matches.
	/// </summary>
	private int GetItemID(string id){
		
		for(int i=0;i<itemList.Count;i++){
			if(itemList[i].id == id){
				return i;
			}
		}
		return -1;
	}
	
	private string[] GetItemIds(){
		
		string[] ids = new string[itemList.Count];
		for(int i=0;i<ids.Length;i++){
			ids[i] = itemList[i].id;
		}
		return ids;
	}
	
	private void Awake(){
		
		
		// Test products get the fixed test product id in place of their own id, so they share one
		// id.
		foreach (ItemProductId item in allItemList) {
			if (item.isTest) {
				item.id = "android.test.purchased";
			}
		}
		
		// Keeps Inspector order. With A (android), B (not android) and C (android), C becomes
		// index 1.
		for(int i=0;i<allItemList.Count;i++){
			
			
			if(allItemList[i].android){
				itemList.Add(allItemList[i]);
			}
		}

	}
	private void OnDestroy(){
	}
	private void OnEnable(){
		// Every handler added here is removed in OnDisable, so a disabled or destroyed component
		// gets no billing events.
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
	}
	private void OnDisable(){
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}
	
	
	private void billingSupportedEvent(){
		Log ("billingSupportedEvent");
	}
	private void billingNotSupportedEvent(string error){
		
		Log("billingNotSupportedEvent:" + error);
	}

	/// <summary>
	/// The index must lie in 0..itemList.Count-1, or the list indexer throws.
	/// </summary>
	public void Store(int index){
		GoogleIAB.purchaseProduct(itemList[index].id);
	}

	public void ReStore(){
		GoogleIAB.queryInventory(GetItemIds());
	}


	private void queryInventoryFailedEvent(string error){

	}

	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature){
		Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		// The whole purchaseData string is matched against the ids. With ids ["a","b"], "b" sends
		// 1, and any other string sends -1.
		StoreCompletion(GetItemID(purchaseData));


	
	}

	private void purchaseFailedEvent(string error){

		Log("purchaseFailedEvent: " + error);
		StoreFail ();
	}
	
	private void consumePurchaseFailedEvent( string error ){
		Log("consumePurchaseFailedEvent: " + error);
	}
	
	// Use this for initialization
	void Start () {
		
		for(int i=0;i<itemList.Count;i++){
		}
		
	}

}
