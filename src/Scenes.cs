/// <summary>
/// Build indexes of the scenes PurchaseManager works in; the same as Navigation.LEVEL's GAMEPLAY
/// and PURCHASE.
/// </summary>
public enum Scenes
{
    MainMenu = 0,
    Shop = 4
}
