/*
 * Stores coin and diamond amounts, each alongside a multiplied check copy. A getter returns -1
 * when a value and its copy disagree, which ICanBuyThis reports as FAKE_PURCHASE. GetValue and
 * GetSpriteIcon prefer coins over diamonds.
 */
using UnityEngine;

public class Price {
    private int coins;
    private int coinsChk;
    private int diamonds;
    private int diamondsChk;

    private const int coinsChkValue = 643;
    private const int diamondsChkValue = 904;

    public Price(int coins, int diamonds = 0) {
        Coins = coins;
        Diamonds = diamonds;
    }

    public int Coins {
        get {
            // Example: setting Coins to 10 stores 6430 as the check, and reading compares 10 * 643
            // with 6430 and returns 10. If coins alone became 20, 12860 would not match and -1 is
            // returned.
            if (coins * coinsChkValue == coinsChk) {
                return coins;
            }
            else {
                return -1;
            }
        }
        set {
            coins = value;
            coinsChk = value * coinsChkValue;
        }
    }

    public int Diamonds {
        get {
            if (diamonds * diamondsChkValue == diamondsChk) {
                return diamonds;
            }
            else {
                return -1;
            }
        }
        set {
            diamonds = value;
            diamondsChk = value * diamondsChkValue;
        }
    }

    public int GetValue() {
        if (Coins > 0) {
            return Coins;
        }
        else if (Diamonds > 0) {
            return Diamonds;
        }
        // A zero or -1 price in both currencies gives 0 here and a null icon below.
        return 0;
    }

    public Sprite GetSpriteIcon() {
        Sprite icon;
        if (Coins > 0) {
            icon = Resources.Load<Sprite>("Sprites/Cash/coinIcon");
        }
        else if (Diamonds > 0) {
            icon = Resources.Load<Sprite>("Sprites/Cash/diamondIcon");
        }
        else {
            return null;
        }
        return icon;
    }
}
