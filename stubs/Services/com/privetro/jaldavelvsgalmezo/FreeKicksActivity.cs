// Stand-in for the device side of the game (the Android activity) that inAppManager and UnityToNativeProperties call
// through AndroidJavaClass. Billing is supported and the item list loads; a purchase ends unpaid (neither purchased
// nor cancelled) unless a test's own call marks it purchased. The start-up properties handed over are recorded.
using System.Collections;

namespace com.privetro.jaldavelvsgalmezo
{
	public static class FreeKicksActivity
	{
		static bool s_listLoaded, s_buying, s_purchased;
		/// <summary>For tests: set, the next purchase ends paid.</summary>
		public static bool s_payNextPurchase;
		public static int lastItemIndex = -1;
		/// <summary>The start-up properties the game handed over.</summary>
		public static Hashtable receivedProperties;

		public static bool isBillingSupported() { return true; }
		public static void loadList() { s_listLoaded = true; }
		public static bool inAppIsListProcessing() { return false; }
		public static bool inAppIsItemListLoaded() { return s_listLoaded; }

		public static void inAppBuyItem(int index)
		{
			lastItemIndex = index;
			s_buying = false;
			s_purchased = s_payNextPurchase;
			s_payNextPurchase = false;
		}

		public static bool inAppIsBuyProcessing() { return s_buying; }
		public static bool inAppIsItemPurchased() { bool p = s_purchased; s_purchased = false; return p; }
		public static bool inAppIsItemCanceled() { return false; }

		public static void receiveProperties(Hashtable properties) { receivedProperties = properties; }
	}
}
