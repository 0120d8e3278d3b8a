/*
 * One of a character's meters in a match (stamina, super shot), from 0 to 100. Every change
 * raises OnValueChanged with the new value, which the HUD bars follow.
 */
using System;
using UnityEngine;

public class CharMeter
{
    public Action<float> OnValueChanged;

    private readonly float maxValue = 100f;

    public float Value { get; private set; }

    public bool IsFull
    {
        get { return Value >= maxValue; }
    }

    public CharMeter(float _value)
    {
        Value = _value;
    }

    public void Increment(float _value)
    {
        SetValue(Value + _value);
    }

    /// <summary>
    /// Takes off _value out of a full scale of _fullValue: Decrement(50, 100) empties half the meter.
    /// </summary>
    public void Decrement(float _value, float _fullValue)
    {
        SetValue(Value - maxValue * _value / _fullValue);
    }

    void SetValue(float _value)
    {
        Value = Mathf.Clamp(_value, 0f, maxValue);

        if (OnValueChanged != null)
            OnValueChanged(Value);
    }
}
