/*
 * String constants naming keys such as class, name, shortClass, creatorClass, method and reverse,
 * held in one class.
 */
using UnityEngine;

public class BeTreeConst  {
    public const string CLASS="class";
    public const string NAME="name";
    public const string SHORT_CLASS="shortClass";
    public const string CREATOR_CLASS="creatorClass";
    public const string METHOD="method";
    public const string REVERSE="reverse";
}
