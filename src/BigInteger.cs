/*
 * Wraps System.Numerics.BigInteger so a Unity-serialized object can carry it. The only saved state
 * is the decimal string in value, and the live number is rebuilt from it when needed. Every
 * constructor and operator makes a new instance with its string and cached number set together, so
 * an existing value never changes in place. All reads go through Number, which parses again
 * whenever value is no longer the same string object it last parsed; that is what happens after
 * deserialization replaces the field.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 大数（金钱、经验、库存）
/// An immutable whole number of any size; the arithmetic is System.Numerics.BigInteger's.
/// The save keeps it as its decimal digits in "value" (JsonUtility writes {"value":"123"}).
/// </summary>
[Serializable]
public class BigInteger
{
    [SerializeField]
    private string value = "0";

    /// <summary>
    /// Holds the string object that was last parsed into number. It is compared by identity, not
    /// content, so a cheap check can tell when value has been replaced.
    /// </summary>
    [NonSerialized]
    private string parsed;
    [NonSerialized]
    private System.Numerics.BigInteger number;

    /// <summary>
    /// Leaves value at "0" and parsed null, so the first read of Number parses "0".
    /// </summary>
    public BigInteger()
    {
    }

    public BigInteger(int num) : this((System.Numerics.BigInteger)num)
    {
    }

    public BigInteger(long num) : this((System.Numerics.BigInteger)num)
    {
    }

    /// <summary>
    /// Parse throws on text that is not an integer. Invariant culture keeps the accepted format the
    /// same on every device locale.
    /// </summary>
    public BigInteger(string num) : this(System.Numerics.BigInteger.Parse(num, CultureInfo.InvariantCulture))
    {
    }

    private BigInteger(System.Numerics.BigInteger num)
    {
        number = num;
        value = num.ToString(CultureInfo.InvariantCulture);
        // Marks the new string as already parsed, so Number skips parsing it again.
        parsed = value;
    }

    /// <summary>
    /// The number behind "value"; read again whenever the loader has written new digits into it.
    /// </summary>
    private System.Numerics.BigInteger Number
    {
        get
        {
            // A JsonUtility load assigns a new string object to value, which fails this identity
            // test and forces a parse. Null or empty text reads as zero.
            if (!ReferenceEquals(parsed, value))
            {
                number = string.IsNullOrEmpty(value) ? System.Numerics.BigInteger.Zero : System.Numerics.BigInteger.Parse(value, CultureInfo.InvariantCulture);
                parsed = value;
            }
            return number;
        }
    }

    public static implicit operator BigInteger(int num)
    {
        return new BigInteger(num);
    }

    public static BigInteger operator +(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.Number + b.Number);
    }

    public static BigInteger operator -(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.Number - b.Number);
    }

    public static BigInteger operator -(BigInteger a)
    {
        return new BigInteger(-a.Number);
    }

    public static BigInteger operator *(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.Number * b.Number);
    }

    /// <summary>
    /// Integer division truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3.
    /// </summary>
    public static BigInteger operator /(BigInteger a, BigInteger b)
    {
        return new BigInteger(a.Number / b.Number);
    }

    public static bool operator <(BigInteger a, BigInteger b)
    {
        return a.Number < b.Number;
    }

    public static bool operator >(BigInteger a, BigInteger b)
    {
        return a.Number > b.Number;
    }

    public static bool operator <=(BigInteger a, BigInteger b)
    {
        return a.Number <= b.Number;
    }

    public static bool operator >=(BigInteger a, BigInteger b)
    {
        return a.Number >= b.Number;
    }

    public static bool operator ==(BigInteger a, BigInteger b)
    {
        // Two nulls are equal and one null is not. The guard keeps Number from being read on a
        // null operand.
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            return ReferenceEquals(a, b);
        return a.Number == b.Number;
    }

    public static bool operator !=(BigInteger a, BigInteger b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        BigInteger other = obj as BigInteger;
        return !ReferenceEquals(other, null) && Number == other.Number;
    }

    /// <summary>
    /// The hash comes from the numeric value, so it agrees with Equals for different instances
    /// holding equal numbers.
    /// </summary>
    public override int GetHashCode()
    {
        return Number.GetHashCode();
    }

    public override string ToString()
    {
        return Number.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// part 占本数的百分比（取整）
    /// </summary>
    public int Percent(BigInteger part)
    {
        // Multiplying before dividing means the result is truncated only once: part 25 of 200
        // gives 2500 / 200 = 12.
        return (int)(part.Number * 100 / Number);
    }

    /// <summary>
    /// 乘以小数，结果取整。The float is taken at its seven shown digits (0.7f is 0.7).
    /// </summary>
    public BigInteger MutiplyFloat(float f)
    {
        // The decimal cast gives the float's seven-digit decimal form. The 96-bit integer is in
        // bits[0..2], the sign is the top bit of bits[3], and the power-of-ten scale is in bits 16
        // to 23 of bits[3]. For example, 0.7f becomes mantissa 7 with scale 1, so 10 times 0.7f is
        // 10 × 7 / 10 = 7. The cast throws OverflowException for NaN, infinity or values outside
        // decimal's range.
        int[] bits = decimal.GetBits((decimal)f);
        System.Numerics.BigInteger mantissa = ((System.Numerics.BigInteger)(uint)bits[2] << 64) | ((System.Numerics.BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
        if (bits[3] < 0)
            mantissa = -mantissa;
        int scale = (bits[3] >> 16) & 0xFF;
        return new BigInteger(Number * mantissa / System.Numerics.BigInteger.Pow(10, scale));
    }

    public BigInteger pow(int exponent)
    {
        return new BigInteger(System.Numerics.BigInteger.Pow(Number, exponent));
    }

    /// <summary>
    /// 带单位显示：below 1000 the whole number; from 1000 up the leading group with "digits" decimals
    /// (cut, not rounded) and the unit of BigintegerUnitToString.companyUnitLst (K = 10^3, M = 10^6 ...).
    /// </summary>
    public string ToUnitDecimal(int digits = 2)
    {
        System.Numerics.BigInteger abs = System.Numerics.BigInteger.Abs(Number);
        string sign = Number.Sign < 0 ? "-" : "";
        if (abs < 1000)
            return sign + abs.ToString(CultureInfo.InvariantCulture);

        BigintegerUnitToString.InitializeUnitList();
        string text = abs.ToString(CultureInfo.InvariantCulture);
        // Each group of three digits after the leading group moves up one unit. The count is
        // capped at the list length, so very large numbers keep the last unit and show more
        // leading digits. For example, 1234567 with digits 2 has length 7, unit 2 and whole 1,
        // giving "1.23" followed by companyUnitLst[1].
        int unit = Math.Min((text.Length - 1) / 3, BigintegerUnitToString.companyUnitLst.Count);
        int whole = text.Length - unit * 3;
        string result = text.Substring(0, whole);
        // The decimals are copied from the digits that follow, so they are cut, not rounded: 1999
        // shows as 1.99 with the first unit.
        if (digits > 0)
            result += "." + text.Substring(whole, digits);
        return sign + result + BigintegerUnitToString.companyUnitLst[unit - 1];
    }
}
