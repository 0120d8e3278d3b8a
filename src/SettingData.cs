/*
 * One game setting: its type, its current value and the labels of its values. ChangeValue steps
 * the value up or down and wraps around within the setting's range.
 */
using System;

public class SettingData
{
    private SETTING_TYPE type;
    private string[] valueList;
    private int minValue;
    private int maxValue;

    internal int value;

    public SettingData(SETTING_TYPE _type, Type _valueEnum, int _minValue, int _maxValue, int _value)
    {
        type = _type;
        valueList = Enum.GetNames(_valueEnum);
        minValue = _minValue;
        maxValue = _maxValue;
        value = _value;
    }

    public int GetID()
    {
        return (int)type;
    }

    public void ChangeValue(bool _increase)
    {
        value += _increase ? 1 : -1;

        if (value > maxValue)
        {
            value = minValue;
        }
        else if (value < minValue)
        {
            value = maxValue;
        }
    }

    /// <summary>
    /// The label of the current value, a key for LanguageManager.
    /// </summary>
    public string GetValueFromList()
    {
        return valueList[(value - minValue) % valueList.Length];
    }
}
