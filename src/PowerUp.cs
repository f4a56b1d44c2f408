/*
 * Value type holding a power-up's name, a from/end time window for its next creation, and its
 * duration.
 */
using UnityEngine;

public struct PowerUp {
    public string name;
    public float timeNextCreatingFrom;
    public float timeNextCreatingEnd;
    public float durationOfPower;

    /// <summary>
    /// Stores all four values as given, unchecked.
    /// </summary>
    public PowerUp(string name, float timeNextCreatingFrom, float timeNextCreatingEnd, float durationOfPower) {
        this.name = name;
        this.timeNextCreatingFrom = timeNextCreatingFrom;
        this.timeNextCreatingEnd = timeNextCreatingEnd;
        this.durationOfPower = durationOfPower;
    }
}
