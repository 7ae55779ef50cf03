/*
 * Data types for in-game purchases. CashTransaction records a coin and diamond change with its
 * type and creation time, and starts as not exported to the server. CashTransactionProperties
 * carries a product request and the callback that receives its PURCHASE_RESULT.
 */
using System;
using UnityEngine;

public class CashTransaction {
	public int coinsBalance;
	public int diamondsBalance;
	public TRANSACTION_TYPE type;
	public DateTime date;
	public bool exportedToServer;
	public CashTransaction( TRANSACTION_TYPE type, int coins = 0, int diamonds = 0 ) {
		this.type = type;
		coinsBalance = coins;
		diamondsBalance = diamonds;
		date = DateTime.Now;
		exportedToServer = false;
	}

}

public static class PURCHASE_EVENTS {
	public static string CONFIRM_PURCHASE_ITEM = "CONFIRM_PURCHASE_ITEM";

}

public class CashTransactionProperties {
	public ProductObject product;
	public int levelRequired;
	public bool forFree;
	public UnityEngine.Events.UnityAction<PURCHASE_RESULT> callback;
	public bool autoHandleError = true; //Buyflow will call raisevent in game controller with successful, false or failed
}
