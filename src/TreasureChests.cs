using System;
using System.Collections.Generic;

/// <summary>
/// A timed chests event: the map's treasure chests (myUser.TreasureChests) or an arena's chests
/// (Arena.arenaChests). The state is saved as its number.
/// </summary>
public struct TreasureChests
{
    public enum State { INACTIVE, ACTIVE, COUNTDOWN, READY, NEW, TIME_LEFT };

    public int version;
    public DateTime startDate;
    public DateTime endDate;
    public int durationInMinutes;
    public List<Chest> chests;
    public State state;

    public TreasureChests(int version, DateTime startDate, DateTime endDate, int durationInMinutes, List<Chest> chests, State state)
    {
        this.version = version;
        this.startDate = startDate;
        this.endDate = endDate;
        this.durationInMinutes = durationInMinutes;
        this.chests = chests;
        this.state = state;
    }
}
