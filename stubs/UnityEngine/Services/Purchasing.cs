// Stand-in for UnityEngine.Purchasing's failure reasons and store product metadata.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString) { localizedPriceString = priceString; }

		public string localizedPriceString { get; private set; }
	}
}
