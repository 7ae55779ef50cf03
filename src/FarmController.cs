/*
 * Holds a list of monster definitions and looks entries up by id; ResetSingleton replaces it with
 * an empty list.
 */
using System.Collections.Generic;

public class FarmController : Singleton<FarmController> {

    public List<Monster> monsters = new List<Monster>();

    public Monster GetMonsterById(int id) {
        // Returns null when no monster has the id.
        return monsters.Find(x => x.id == id);
    }

    public override void ResetSingleton() {
        monsters = new List<Monster>();
    }
}

[System.Serializable]
public class Monster {
    public int id;

    public int rewardCoins;

    public int rewardDiamonds;

    public int area;

    public bool rewardSpecialClothe;

    public string nameKey;

    public string imageName;
}
