/*
 * Typed getters over a JsonObject: each looks the key up and converts a found value with the
 * invariant culture. An absent key gives 0, false or null.
 */
using System;
using System.Globalization;

namespace SimpleJson
{
    /// <summary>
    /// 取值：numbers come as long or double; a key left out gives the type's default.
    /// </summary>
    public static class JsonObjectExtension
    {
        public static int GetInt(this JsonObject obj, string key)
        {
            object value;
            // A double is rounded to the nearest integer with halves to even (2.5 gives 2, 3.5
            // gives 4). A value outside the int range throws OverflowException, and null gives 0.
            return obj.TryGetValue(key, out value) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
        }

        public static long GetLong(this JsonObject obj, string key)
        {
            object value;
            return obj.TryGetValue(key, out value) ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : 0;
        }

        public static float GetFloat(this JsonObject obj, string key)
        {
            object value;
            return obj.TryGetValue(key, out value) ? Convert.ToSingle(value, CultureInfo.InvariantCulture) : 0;
        }

        public static bool GetBoolean(this JsonObject obj, string key)
        {
            object value;
            // A string must read True or False, in any case, or this throws FormatException; a
            // number counts as true when it is nonzero.
            return obj.TryGetValue(key, out value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(this JsonObject obj, string key)
        {
            object value;
            if (!obj.TryGetValue(key, out value) || value == null)
            {
                return null;
            }
            // A non-string such as 1.5 becomes "1.5" on any device locale.
            return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
