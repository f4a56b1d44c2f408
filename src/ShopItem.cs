/// <summary>
/// A shop package (GameSettings.shopAllItems): its price in gold or money, purple stars, the
/// discount shown, and what it gives (boosters and super balls by index, refill packs, minutes of
/// unlimited lives).
/// </summary>
public class ShopItem
{
    public enum ShopItemPayType { gold, money };

    public string packageID;
    public string packageTitle;
    public ShopItemPayType packagePayType;
    public int packageAmountGold;
    public int packageAmountPurple;
    public int packageDiscount;
    public int[] amountOfBoosters;
    public int[] amountOfSuperBalls;
    public int amountOfRefillPacks;
    public int unlimitedLivesMinutes;

    public ShopItem(string packageID, string packageTitle, ShopItemPayType packagePayType, int packageAmountGold, int packageAmountPurple,
                    int packageDiscount, int[] amountOfBoosters, int[] amountOfSuperBalls, int amountOfRefillPacks, int unlimitedLivesMinutes)
    {
        this.packageID = packageID;
        this.packageTitle = packageTitle;
        this.packagePayType = packagePayType;
        this.packageAmountGold = packageAmountGold;
        this.packageAmountPurple = packageAmountPurple;
        this.packageDiscount = packageDiscount;
        this.amountOfBoosters = amountOfBoosters;
        this.amountOfSuperBalls = amountOfSuperBalls;
        this.amountOfRefillPacks = amountOfRefillPacks;
        this.unlimitedLivesMinutes = unlimitedLivesMinutes;
    }
}
