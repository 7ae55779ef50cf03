/*
 * Holds the result callbacks and the product objects for one in-app purchase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class IAPPurchase {
	public UnityAction onOk;
	public UnityAction onFailed;
	public IAPObject iapObject;
	public DiamondsObject diamondsObject;
}
