// Stand-in for EasyMobile's InAppPurchasing: a store that answers unpaid; every purchase fails and nothing is owned.
using System;
using UnityEngine.Purchasing;

namespace EasyMobile
{
	public static class InAppPurchasing
	{
		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct, PurchaseFailureReason> PurchaseFailed;

		// The store is there, so the game goes on to ask it; it just never takes a payment.
		public static bool IsInitialized()
		{
			return true;
		}

		// No payment is made: the purchase fails as declined.
		public static void Purchase(string productName)
		{
			if (PurchaseFailed == null) return;
			foreach (Action<IAPProduct, PurchaseFailureReason> handler in PurchaseFailed.GetInvocationList())
			{
				if (Alive(handler)) handler(new IAPProduct(productName), PurchaseFailureReason.PaymentDeclined);
			}
		}

		// Nothing was ever bought, so there is nothing to restore.
		public static void CheckPurchases()
		{
		}

		// No store answers, so there is no price to show.
		public static ProductMetadata GetProductLocalizedData(string productName)
		{
			return new ProductMetadata(string.Empty);
		}

		// For tests only: raises PurchaseCompleted for the product, as a store would after a payment.
		// Nothing in the game or the host calls it.
		public static void SimulatePurchaseCompletedForTest(IAPProduct product)
		{
			if (PurchaseCompleted == null) return;
			foreach (Action<IAPProduct> handler in PurchaseCompleted.GetInvocationList())
			{
				if (Alive(handler)) handler(product);
			}
		}

		// A handler of a destroyed object is skipped: the engine's reset between tests forgets objects without the
		// OnDisable that would have unsubscribed them.
		static bool Alive(Delegate handler)
		{
			return !(handler.Target is UnityEngine.Object o) || o != null;
		}
	}
}
