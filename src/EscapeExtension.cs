/*
 * Copies a NameValueCollection into a dictionary with one entry per key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Specialized;

public static class EscapeExtension {
    public static Dictionary<string, string> ToDictionary(this NameValueCollection col) {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (string key in col.AllKeys) {
            // Get joins all values of a key with commas, so a key that was added twice gives one
            // combined string.
            string val = col.Get(key);
            dic.Add(key, val);
        }
        return dic;
    }
}
