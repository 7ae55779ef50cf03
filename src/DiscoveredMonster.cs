/*
 * Per-monster record of an id, counts, export flag and discovery date.
 */
using System;

public class DiscoveredMonster {
    public int id;

    public int totalTimesAmount;
    public int currentAmount;
    public bool exportedToServer;

    public DateTime discoveredDate;
}
