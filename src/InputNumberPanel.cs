using System;
using UnityEngine;

/// <summary>
/// The number pad: Open shows it with a value and the callbacks; its keys (InputKey) edit the
/// value, which every change reports; Sure hands the value on and Close hides the pad.
/// </summary>
public class InputNumberPanel : MonoBehaviour
{
    public static InputNumberPanel Instance;

    /// <summary>A hint shown over the pad.</summary>
    public GameObject facText;
    /// <summary>Whether the value is a wall size (not a distance).</summary>
    public bool IsChangeWall;
    /// <summary>The value being typed.</summary>
    public string value = string.Empty;
    public int maxValue = int.MaxValue;

    Action<string> onSure;
    Action<string> onChange;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the pad with value; onSure gets the value when it is confirmed, onChange after every
    /// key; a value over maxValue is capped to maxValue.
    /// </summary>
    public void Open(Action<string> onSure, string value, Action<string> onChange = null, int maxValue = int.MaxValue)
    {
        this.onSure = onSure;
        this.onChange = onChange;
        this.value = value ?? string.Empty;
        this.maxValue = maxValue;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A key of the pad: a digit, "." or "del" (removes the last character); a value over the
    /// pad's maximum becomes the maximum.
    /// </summary>
    public void InputKey(string key)
    {
        string next;
        if (key == "del")
        {
            next = value.Length > 0 ? value.Substring(0, value.Length - 1) : value;
        }
        else
        {
            next = value + key;
            double number;
            if (!double.TryParse(next, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return;
            }
            if (number > maxValue)
            {
                next = maxValue.ToString();
            }
        }
        value = next;
        if (onChange != null)
        {
            onChange(value);
        }
    }

    /// <summary>
    /// Confirms the value: it goes to the Open caller, and the pad closes.
    /// </summary>
    public void Sure()
    {
        Close(true);
    }

    /// <summary>
    /// Hides the pad; with isSure the value first goes to the Open caller.
    /// </summary>
    public void Close(bool isSure)
    {
        gameObject.SetActive(false);
        Action<string> sure = onSure;
        onSure = null;
        onChange = null;
        if (isSure && sure != null && value.Length > 0)
        {
            sure(value);
        }
    }
}
