using System;
using System.Collections.Generic;

namespace BrideRia
{
    /// <summary>
    /// A value with named modifiers: ModifiedValue folds the aggregate function from the initial
    /// value over one value per key, in the order the keys were first set. Setting a key again
    /// replaces its value.
    /// </summary>
    [Serializable]
    public class Modifiable<T>
    {
        private readonly T _initial;
        private readonly Func<T, T, T> _aggregate;
        private readonly List<KeyValuePair<string, T>> _modifiers = new List<KeyValuePair<string, T>>();

        public Modifiable(T initial, Func<T, T, T> aggregate)
        {
            _initial = initial;
            _aggregate = aggregate;
        }

        public T ModifiedValue
        {
            get
            {
                T value = _initial;
                foreach (var m in _modifiers)
                    value = _aggregate(value, m.Value);
                return value;
            }
        }

        public void SetModifier(string key, T value)
        {
            int i = _modifiers.FindIndex(m => m.Key == key);
            if (i < 0)
                _modifiers.Add(new KeyValuePair<string, T>(key, value));
            else
                _modifiers[i] = new KeyValuePair<string, T>(key, value);
        }

        public void RemoveModifier(string key)
        {
            _modifiers.RemoveAll(m => m.Key == key);
        }

        public void ClearModifiers()
        {
            _modifiers.Clear();
        }

        /// <summary>
        /// {"value": modified value, key: modifier, ...}, all as strings.
        /// </summary>
        public JSONObject DumpJSON()
        {
            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            json.AddField("value", ModifiedValue.ToString());
            foreach (var m in _modifiers)
                json.AddField(m.Key, m.Value.ToString());
            return json;
        }

        public static implicit operator T(Modifiable<T> m)
        {
            return m.ModifiedValue;
        }

        public override string ToString()
        {
            string str = "value: " + ModifiedValue;
            foreach (var m in _modifiers)
                str += "\n " + m.Key + ": " + m.Value;
            return str;
        }
    }
}
