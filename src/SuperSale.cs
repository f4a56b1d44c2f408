using System;
using System.Linq;

/// <summary>
/// A real-money bundle sent by the server: the super sale (myUser.userSuperSale) or the special
/// offer (myUser.userSpecialOffer). It is live for timeLeftInSeconds from timeOfUpdate; a value
/// never filled by the server is not live, so it offers nothing.
/// </summary>
public struct SuperSale
{
    public int superSaleType;
    public int[] productBoosters;
    public int[] productSuperBalls;
    public int productGolds;
    public int productRefillLives;
    public int timeLeftInSeconds;
    public string timeOfUpdate;
    public double priceOfPackage;
    public int productInfinityLifes;
    public int numberOfFails;
    public int countdown;
    public DateTime endDate;

    private int[] showOnLevels;
    private bool zeroLives;

    /// <summary>
    /// showOnLevels: the 1-based levels the special offer is tied to (null or empty: any level).
    /// zeroLives: the special offer shows only when the player has no lives left.
    /// numberOfFails: it shows on every numberOfFails-th fail in a row (myUser.LevelFailCounter).
    /// countdown: minutes before the super sale starts (endDate is when it ends).
    /// levelsShown is not kept.
    /// </summary>
    public SuperSale(int superSaleType, int[] productBoosters, int[] productSuperBalls, int productGolds, int productRefillLives,
                     int timeLeftInSeconds, string timeOfUpdate, double priceOfPackage, int productInfinityLifes, int numberOfFails,
                     int[] showOnLevels, bool zeroLives, int[] levelsShown, int countdown, DateTime endDate)
    {
        this.superSaleType = superSaleType;
        this.productBoosters = productBoosters;
        this.productSuperBalls = productSuperBalls;
        this.productGolds = productGolds;
        this.productRefillLives = productRefillLives;
        this.timeLeftInSeconds = timeLeftInSeconds;
        this.timeOfUpdate = timeOfUpdate;
        this.priceOfPackage = priceOfPackage;
        this.productInfinityLifes = productInfinityLifes;
        this.numberOfFails = numberOfFails;
        this.showOnLevels = showOnLevels;
        this.zeroLives = zeroLives;
        this.countdown = countdown;
        this.endDate = endDate;
    }

    public int[] getShowOnLevels()
    {
        return showOnLevels ?? new int[0];
    }

    /// <summary>
    /// The offer without a level list, for a player who still has lives or gets the more-lives
    /// popup with it.
    /// </summary>
    public bool ShowSpecialOffer(int failCounter)
    {
        return !zeroLives && getShowOnLevels().Length == 0 && IsLive() && IsFailCountReached(failCounter);
    }

    /// <summary>
    /// The offer tied to a level list, when the failed level (1-based) is in it.
    /// </summary>
    public bool ShowSpecialOfferWithLevelList(int level, int failCounter)
    {
        return !zeroLives && getShowOnLevels().Contains(level) && IsLive() && IsFailCountReached(failCounter);
    }

    /// <summary>
    /// The offer meant for a player with no lives left; it takes the place of the more-lives popup.
    /// </summary>
    public bool ShowSpecialOfferWithZeroLives(int failCounter)
    {
        return zeroLives && IsLive() && IsFailCountReached(failCounter);
    }

    /// <summary>
    /// Whether passing this level (1-based) ends the fails in a row: any level for an offer
    /// without a level list, else only a level in the list, the same levels whose fails count.
    /// </summary>
    public bool SpecialOfferCompleteLevelCondition(int level)
    {
        return getShowOnLevels().Length == 0 || getShowOnLevels().Contains(level);
    }

    private bool IsLive()
    {
        if (timeLeftInSeconds <= 0 || string.IsNullOrEmpty(timeOfUpdate))
            return false;
        return DateTime.Now < Convert.ToDateTime(timeOfUpdate).AddSeconds(timeLeftInSeconds);
    }

    private bool IsFailCountReached(int failCounter)
    {
        return numberOfFails > 0 && failCounter > 0 && failCounter % numberOfFails == 0;
    }
}
