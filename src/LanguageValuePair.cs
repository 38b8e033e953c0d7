/*
 * Serializable text value tagged with a language, both set through the constructor.
 */
using System;

[Serializable]
public class LanguageValuePair : BaseEntity
{
    public LanguageType language;
    public string value;
    public LanguageValuePair(LanguageType language, string value)
    {
        this.language = language;
        this.value = value;
    }
}
