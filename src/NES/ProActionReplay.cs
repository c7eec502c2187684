/*
 * Converts between an "XXXX XXXX" digit string, a plain "AAAA:VV" string and the Address/Value
 * fields, with Type set to RamWrite. The string constructor tries the spaced form first and
 * rejects addresses of 8000 and above for either form. The numeric constructor stores its
 * arguments unchecked. ToString defaults to the spaced form, which the string constructor parses
 * back to the same fields.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.NES
{
    public class ProActionReplay : Code
    {
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{4} [a-f\\d]{4}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("[a-f\\d]{4}\\:[a-f\\d]{2}", RegexOptions.IgnoreCase);

        public ProActionReplay(string value)
        {
            ushort address;
            byte val;
            if (EncryptedFormat.IsMatch(value))
            {
                // Reads the first group plus the next two digits as one six-digit number; e.g.
                // "0006 FF12" gives 0006FF = 06FF and Value 12. A first group above 00FF overflows
                // ushort, and Parse throws.
                address = UInt16.Parse(value.Substring(0, 4) + value.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                val = byte.Parse(value.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                address = UInt16.Parse(value.Substring(0, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                val = byte.Parse(value.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            else
                throw new FormatException("The input string was not in the correct format.");
            if (address < 0x8000)
            {
                Type = CodeType.RamWrite;
                Address = address;
                Value = val;
            }
            else
                throw new Exception("Address out of range.");
        }

        public ProActionReplay(ushort address, byte value)
        {
            Type = CodeType.RamWrite;
            Address = address;
            Value = value;
        }

        public static implicit operator ProActionReplay(string value) => new ProActionReplay(value);
        public static implicit operator string(ProActionReplay value) => value.ToString();

        public override string ToString() => ToString(true);

        public string ToString(bool encrypted)
        {
            if (encrypted)
                return string.Format("{0:X4} {1:X4}", Address >> 8 & 0xff, (Address & 0xff) << 8 | Value);
            return $"{Address:X4}:{Value:X2}";
        }

    }
}
