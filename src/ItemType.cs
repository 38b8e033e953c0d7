/// <summary>
/// Fifteen item kinds, from Helmet (0) through Drug (14).
/// </summary>
public enum ItemType
{
    Helmet,
    NeckLace,
    Clothes,
    Shoes,
    Weapon,
    Jewelry,
    Gloves,
    OffHand,
    Soul,
    Star,
    Gem,
    Posy,
    Reel,
    Stuff,
    Drug
}
