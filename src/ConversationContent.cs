/*
 * One line of conversation text with its show time, which the constructor sets to 2.
 */
using System;

[Serializable]
public class ConversationContent
{
    public string content;
    public float showTime;

    public ConversationContent()
    {
        showTime = 2;
    }
}
