/// <summary>
/// Eleven target choices, from None (0) through RandomFriend (10).
/// </summary>
public enum TargetType
{
    None,
    Self,
    Target,
    NeerEnimies,
    NeerFriends,
    NeerFriendsAndSelf,
    AllEnimies,
    AllFriends,
    AllFriendsAndSelf,
    RandomEnimy,
    RandomFriend
}
