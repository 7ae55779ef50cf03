/// <summary>
/// Answer of CashTransactionsController.ICanBuyThis and the Buy methods. The buy methods answer
/// YES on success; the screens test SUCCESS, which is the same value.
/// </summary>
public enum PURCHASE_RESULT
{
	NULL = 0,
	YES,
	SUCCESS = YES,
	NO_COINS,
	NO_DIAMONDS,
	LEVEL_REQUERIMENT,
	FAKE_PURCHASE,
	BAD_PRICE,
	NO_INTERNET_CONNECTION
}
