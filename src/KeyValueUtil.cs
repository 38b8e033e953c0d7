/*
 * Parses a Resources text asset of key=value lines into a new dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KeyValueUtil
{
    public KeyValueUtil()
    {

    }


    public static Dictionary<string, string> Read(string filePath)
    {
        Dictionary<string, string> rv = new Dictionary<string, string>();
        TextAsset ta = (TextAsset)Resources.Load(filePath);
        string[] lines = ta.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // Lines starting with # are skipped, as are lines with no '=' or an empty key; the
            // split is at the first '=', so "a=b=c" gives key "a" and value "b=c". The first
            // occurrence of a key wins, and literal \n sequences become newlines. Lines are split
            // on '\n' only, so a '\r' before it stays in the value.
            if (!lines[i].StartsWith("#"))
            {
                int index = lines[i].IndexOf('=');
                if (index > 0)
                {
                    string key = lines[i].Substring(0, index);
                    if (!rv.ContainsKey(key))
                    {
                        string v = lines[i].Substring(index + 1);
                        v = v.Replace("\\n", "\n");
                        rv.Add(key, v);
                    }
                }
            }
        }
        return rv;
    }
}
