/// <summary>
/// Six body kinds; Small is 0, the default value.
/// </summary>
public enum BodyTyp
{
    Small,
    Middle,
    Big,
    BigFat,
    Quadruped,
    Reptile
}
