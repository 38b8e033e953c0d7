/// <summary>
/// Abstract base for an effect bound to a character: setting cha stores it and calls OnSetCha.
/// Subclasses may override OnSetCha and WrapHurtData, which both do nothing here.
/// </summary>
public abstract class AEffect : GameVedioBehaviour
{
    private BaseCharactor _cha;

    public bool ban;

    public string effectName;

    public float magicPowerMultiplier;

    public int cost;

    public BaseCharactor cha
    {
        get { return _cha; }
        set
        {
            _cha = value;
            OnSetCha(_cha);
        }
    }

    protected virtual void OnSetCha(BaseCharactor charactor)
    {
    }

    public virtual void WrapHurtData(HurtData hurtData)
    {
    }
}
