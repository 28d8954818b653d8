// Stand-in for CodeStage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the obscured types keep their real
// values (nothing is hidden here), with implicit conversions both ways; ObscuredPrefs stores through PlayerPrefs.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// The toolkit's type can report a change to its stored value made from outside the game,
        /// but this stub has no such check and never reports cheating.
        /// </summary>
        readonly int value;
        ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }

        public static ObscuredInt operator ++(ObscuredInt a) { return new ObscuredInt(a.value + 1); }
        public static ObscuredInt operator --(ObscuredInt a) { return new ObscuredInt(a.value - 1); }
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.value + b.value); }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.value - b.value); }
        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.value * b.value); }
        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.value / b.value); }
        public static ObscuredInt operator %(ObscuredInt a, ObscuredInt b) { return new ObscuredInt(a.value % b.value); }

        public bool Equals(ObscuredInt other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        readonly float value;
        ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.value; }

        public static ObscuredFloat operator ++(ObscuredFloat a) { return new ObscuredFloat(a.value + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat a) { return new ObscuredFloat(a.value - 1f); }
        public static ObscuredFloat operator +(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.value + b.value); }
        public static ObscuredFloat operator -(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.value - b.value); }
        public static ObscuredFloat operator *(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.value * b.value); }
        public static ObscuredFloat operator /(ObscuredFloat a, ObscuredFloat b) { return new ObscuredFloat(a.value / b.value); }

        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public int CompareTo(ObscuredFloat other) { return value.CompareTo(other.value); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// The string is held as given, with no encryption key or tamper check, unlike the
        /// toolkit's obscured string.
        /// </summary>
        readonly string value;
        ObscuredString(string value) { this.value = value; }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value == null ? null : value.value; }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

        public bool Equals(ObscuredString other) { return (object)other != null && value == other.value; }
        public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value; }
    }

    /// <summary>PlayerPrefs under another name: values stay readable in the prefs file here.</summary>
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return UnityEngine.PlayerPrefs.HasKey(key); }
        public static string GetString(string key) { return UnityEngine.PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { UnityEngine.PlayerPrefs.SetString(key, value); }
    }
}
