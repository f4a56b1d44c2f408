/// <summary>
/// The Marbleween chest the player works towards: the number of chests both unlocked by pumpkins
/// and reached in the arena (myUser.PumpkinState). 0 is the first chest; Complete is past the last
/// of GameSettings.marbleweenChestValues.
/// </summary>
public enum PumpkinState
{
    SecondChest = 1,
    ThirdChest = 2,
    Complete = 3
}
