/*
 * Converts between a ten-digit "AAAAAAVVVV" string, a plain "AAAAAA:VVVV" string and the
 * Address/Value fields, with Type set to RamWrite. Both string forms put the six-digit address
 * first and the four-digit value after it, differing only by the colon. The string constructor
 * rejects addresses outside FF0000-FFFFFF, while the numeric constructor does not check.
 * ToString(), ToString(true) and the string conversion all give the ten-digit form.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.Genesis
{
    public class ProActionReplay : Code
    {
        /// <summary>
        /// The colon form has no run of ten digits, so it never matches here and falls through to
        /// DecryptedFormat.
        /// </summary>
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{10}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("[a-f\\d]{6}\\:[a-f\\d]{4}", RegexOptions.IgnoreCase);

        public ProActionReplay(string value)
        {
            uint address;
            ushort val;
            if (EncryptedFormat.IsMatch(value))
            {
                address = uint.Parse(value.Substring(0, 6), System.Globalization.NumberStyles.AllowHexSpecifier);
                val = UInt16.Parse(value.Substring(6, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                address = uint.Parse(value.Substring(0, 6), System.Globalization.NumberStyles.AllowHexSpecifier);
                val = UInt16.Parse(value.Substring(7, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
                throw new FormatException("The input string was not in the correct format.");
            // E.g. "FF12340063" passes with Address FF1234 and Value 0063, while "3F12340063" is
            // rejected.
            if (address >= 0xFF0000 && address <= 0xFFFFFF)
            {
                Type = CodeType.RamWrite;
                Address = address;
                Value = val;
            }
            else
                throw new Exception("Address out of range.");
        }

        public ProActionReplay(uint address, ushort value)
        {
            Type = CodeType.RamWrite;
            Address = address;
            Value = value;
        }

        public static implicit operator ProActionReplay(string value) => new ProActionReplay(value);
        public static implicit operator string(ProActionReplay value) => value.ToString(true);

        public override string ToString() => string.Format("{0:X6}{1:X4}", Address, Value);

        public string ToString(bool encrypted)
        {
            if (encrypted)
                return $"{Address:X6}{Value:X4}";
            return $"{Address:X6}:{Value:X4}";
        }

    }
}
