// Stand-in for the Unity engine: the number format of the math types' ToString (invariant, no "-0.0").
using System.Globalization;

namespace UnityEngine
{
    internal static class MathFormat
    {
        public static string F(float f, string format)
        {
            string s = f.ToString(format, CultureInfo.InvariantCulture);
            if (s.Length > 1 && s[0] == '-' && s.Substring(1).Trim('0', '.') == "") s = s.Substring(1);
            return s;
        }
    }
}
