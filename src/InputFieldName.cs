/*
 * Strips a fixed set of punctuation and space characters from the required InputField as the user
 * types. Awake hooks OnValueChanged to the field's value-changed event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class InputFieldName : MonoBehaviour
{
    private const string DisableChars = "`!@#$%^&*-+=|\\;:\"',.?/ ";
    private InputField _inputField;

    private void Awake()
    {
        _inputField = GetComponent<InputField>();
        _inputField.onValueChanged.AddListener(OnValueChanged);
    }

    public void OnValueChanged(string text)
    {
        string res = text;
        foreach (char c in text)
        {
            if (DisableChars.Contains(c.ToString()))
            {
                res = res.Replace(c.ToString(), string.Empty);
            }
        }

        // Assigns only when something was removed. The assignment raises onValueChanged again, and
        // that second call finds nothing left to strip.
        if (!string.Equals(_inputField.text, res))
        {
            _inputField.text = res;
        }
    }

}
