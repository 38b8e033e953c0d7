/// <summary>
/// Four calculation kinds, inverse or linear, each for enemies or for friends.
/// </summary>
public enum FocusSkillCalType
{
    EnemyInversely,
    FriendInversely,
    Enemylinear,
    Friendlinear
}
