/*
 * Converts between an eight-digit "AAAAAAVV" string, a plain "AAAAAA:VV" string and the
 * Address/Value fields, with Type set to RamWrite. The two string forms differ only by the colon.
 * The string constructor accepts only addresses 7E0000-7FFFFF, and the numeric constructor stores
 * its arguments unchecked. ToString(), ToString(true) and the string conversion all produce the
 * eight-digit form.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CheatCode.SuperNES
{
    public class ProActionReplay : Code
    {
        /// <summary>
        /// The colon form has no eight-digit run, so it is handled by DecryptedFormat instead.
        /// </summary>
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{8}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("[a-f\\d]{6}\\:[a-f\\d]{2}", RegexOptions.IgnoreCase);

        public ProActionReplay(string value)
        {
            uint address;
            uint val;
            if (EncryptedFormat.IsMatch(value))
            {
                address = uint.Parse(value.Substring(0, 6), NumberStyles.AllowHexSpecifier);
                val = byte.Parse(value.Substring(6, 2), NumberStyles.AllowHexSpecifier);
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                address = uint.Parse(value.Substring(0, 6), NumberStyles.AllowHexSpecifier);
                val = byte.Parse(value.Substring(7, 2), NumberStyles.AllowHexSpecifier);
            }
            else
                throw new FormatException("The input string was not in the correct format.");
            // E.g. "7E123456" passes as Address 7E1234 with Value 56, while "7D123456" is
            // rejected.
            if (address >= 0x7E0000 && address <= 0x7FFFFF)
            {
                Type = CodeType.RamWrite;
                Address = address;
                Value = (byte)val;
            }
            else
                throw new Exception("Address out of range.");
        }

        public ProActionReplay(uint address, byte value)
        {
            Type = CodeType.RamWrite;
            Address = address;
            Value = value;
        }

        public static implicit operator ProActionReplay(string value) => new ProActionReplay(value);
        public static implicit operator string(ProActionReplay value) => value.ToString(true);

        public override string ToString() => string.Format("{0:X6}{1:X2}", Address, Value);

        public string ToString(bool encrypted)
        {
            if (encrypted)
                return string.Format("{0:X6}{1:X2}", Address, Value);
            return $"{Address:X6}:{Value:X2}";
        }

    }
}
