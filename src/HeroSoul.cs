/// <summary>
/// Item whose IsSingle always returns false and which holds a CharactorType in chaType.
/// </summary>
public class HeroSoul : OtherItem
{
    public CharactorType chaType;

    public override bool IsSingle
    {
        get
        {
            return false;
        }
    }
}
