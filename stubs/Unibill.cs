// Stand-in for the Unibill purchase kit: the products are the ids in the unibillInventory resource, one
// a line, and every purchase is asked of a store that answers unpaid, so none completes. Only test
// code may switch that store to paid (DemoStore.paid is visible to the tests alone).
using System;
using System.Collections.Generic;
using UnityEngine;
using Unibill.Impl;
using UnibillDemo;

namespace Unibill.Impl {

	public enum UnibillState {
		SUCCESS
	}

	public class PurchasableItem {
		public string Id;
		public string name;
	}
}

namespace UnibillDemo {

	public static class DemoStore {
		internal static bool paid;

		internal static bool Pay (PurchasableItem item) {
			Debug.Log ("store: " + item.Id + (paid ? " paid" : " unpaid"));
			return paid;
		}
	}
}

namespace Unibill {

	public static class Unibiller {
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchasableItem> onPurchaseComplete;
		static readonly List<PurchasableItem> items = new List<PurchasableItem> ();
		static readonly Dictionary<string, int> purchases = new Dictionary<string, int> ();

		public static void Initialise () {
			TextAsset inventory = (TextAsset)Resources.Load ("unibillInventory");
			foreach (string id in inventory.text.Split ('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
				items.Add (new PurchasableItem { Id = id, name = id });
			}
			onBillerReady (UnibillState.SUCCESS);
		}

		// The host's purchase of a product: a completed one raises onPurchaseComplete.
		public static void initiatePurchase (string productId) {
			PurchasableItem item = items.Find (i => i.Id == productId);
			if (item == null) {
				Debug.LogError ("no product " + productId);
			} else if (DemoStore.Pay (item)) {
				purchases[item.Id] = GetPurchaseCount (item) + 1;
				onPurchaseComplete (item);
			}
		}

		public static int GetPurchaseCount (PurchasableItem item) {
			int count;
			purchases.TryGetValue (item.Id, out count);
			return count;
		}

		// A new run of the game starts with no handlers, products or purchases, and an unpaid store.
		internal static void Reset () {
			onBillerReady = null;
			onTransactionsRestored = null;
			onPurchaseComplete = null;
			items.Clear ();
			purchases.Clear ();
			DemoStore.paid = false;
		}
	}
}
