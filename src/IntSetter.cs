/*
 * Parses the input text as an int, clamps it, then optionally negates it before writing it; with
 * max 10 and flip on, typing 15 writes -10.
 */
using System;
using UnityEngine;

public class IntSetter : StringSetter
{
    public bool flipOutput;

    public bool shouldClampMax;
    public int maxVal;

    public bool shouldClampMin;
    public int minVal;

    protected override void InputText()
    {
        int val;

        if (int.TryParse(input.value, out val))
        {
			if (shouldClampMin)
				val = Math.Max(val, minVal);

			if (shouldClampMax)
				val = Math.Min(val, maxVal);

            SetValue(flipOutput ? -val : val);
        }
    }
}
