/*
 * Starts Unibill and credits coins for completed purchases. Awake checks for the inventory
 * resource first and, if it is missing, deactivates the object without subscribing or
 * initialising. Otherwise the handlers are attached before Initialise, and each completed purchase
 * is matched by product ID to a coin pack whose amount is added to the saved total through
 * ReadDataXml.
 */
using UnityEngine;

using Unibill;

using Unibill.Impl;

using UnibillDemo;

public class BillingManager : MonoBehaviour
{
	/// <summary>
	/// These IDs are compared with exact string equality against purchased item IDs, so they must
	/// match the inventory entries.
	/// </summary>
	public static string BUY_300coins 		= "com.zallatec.gsg.300coinstap";
	public static string BUY_1000coins 		= "com.zallatec.gsg.1000coinstap";
	public static string BUY_2500coins 		= "com.zallatec.gsg.2500coinstap";
	public static string BUY_10000coins 	= "com.zallatec.gsg.10000coinstap";
	public static string BUY_50000coins 	= "com.zallatec.gsg.50000coinstap";

	void Awake()
	{
		if (Resources.Load("unibillInventory") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");	
			
			gameObject.active = false;
			
			return;
		}
		
		Unibiller.onBillerReady += onBillerReady;
		
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		
		Unibiller.onPurchaseComplete += onPurchased;
		
		Unibiller.Initialise(); 
	}
		
	

	private void onBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
	}

	private void onTransactionsRestored(bool success)
	{

	}

	private void onPurchased(PurchasableItem item)
	{
		Debug.Log("Purchase OK: " + item.Id);
		
		Debug.Log (string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
		

		// An item that matches none of the IDs adds no coins; for example, holding 120 coins and
		// buying the 1000 pack saves 1120.
		if (item.Id == BUY_300coins) {
			ReadDataXml.Instance.saveCoinsCountToXml (ReadDataXml.Instance.getCoinsCount() + 300);
		} else if (item.Id == BUY_1000coins) {
			ReadDataXml.Instance.saveCoinsCountToXml (ReadDataXml.Instance.getCoinsCount() + 1000);
		} else if (item.Id == BUY_2500coins) {
			ReadDataXml.Instance.saveCoinsCountToXml (ReadDataXml.Instance.getCoinsCount() + 2500);
		} else if (item.Id == BUY_10000coins) {
			ReadDataXml.Instance.saveCoinsCountToXml (ReadDataXml.Instance.getCoinsCount() + 10000);
		} else  if (item.Id == BUY_50000coins) {
			ReadDataXml.Instance.saveCoinsCountToXml (ReadDataXml.Instance.getCoinsCount() + 50000);
		}
	}

	
	private void onCancelled(PurchasableItem item)
	{
		
	}
	
	private void onFailed(PurchasableItem item)
	{
		
	}
}
