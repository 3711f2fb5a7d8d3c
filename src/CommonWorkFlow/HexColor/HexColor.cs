/*
 * Converts an eight-digit hex string into a Unity Color by reading four two-character channels.
 */
using System.Globalization;
using UnityEngine;

namespace CommonWorkFlow.HexColor
{
    public static class HexColor
    {
        /// <summary>
        /// "RRGGBBAA" 转颜色
        /// </summary>
        public static Color HexToColor(string hex)
        {
            // Each pair parses to 0-255 and is scaled to 0-1, so "FF8000FF" gives 1, about 0.502,
            // 0, 1. A string shorter than eight characters makes Substring throw.
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
