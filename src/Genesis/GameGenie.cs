/*
 * Converts between an eight-character "XXXX-XXXX" code drawn from a 32-symbol alphabet, a plain
 * "AAAAAA:VVVV" string and the Address/Value fields, with Type set to RomPatch. Each character is
 * five bits, so a code is 40 bits. Those bits hold three address bytes and two value bytes in a
 * shuffled order, which the constructor unpacks and ToString(true) packs again. The plain-string
 * and numeric constructors accept addresses only up to 3FFFFF.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.Genesis
{
    public class GameGenie : Code
    {
        public static Regex EncryptedFormat = new Regex("[A-HJ-NPRSTV-Z0-9]{4}\\-[A-HJ-NPRSTV-Z0-9]{4}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("[a-f\\d]{6}\\:[a-f\\d]{4}", RegexOptions.IgnoreCase);

        /// <summary>
        /// A character's index here is its five-bit value; this set has the same 32 symbols as
        /// EncryptedFormat's character class.
        /// </summary>
        private static readonly string charIndex = "ABCDEFGHJKLMNPRSTVWXYZ0123456789";

        public GameGenie(string value)
        {
            if (EncryptedFormat.IsMatch(value))
            {
                Type = CodeType.RomPatch;
                var hex = value.Replace("-", "");
                long n = 0;
                // The first character ends up in the top five bits of the 40-bit n; a long is
                // needed because 40 bits exceed a uint.
                for (int i = 0; i < 8; i++)
                {
                    n <<= 5;
                    n |= (uint)charIndex.IndexOf(char.ToUpperInvariant(hex[i]));
                }
                // From the top, n's bytes are: Value low byte, Address middle byte, Address high
                // byte, packed Value high bits, Address low byte. This line takes the three
                // address bytes.
                Address = (uint)((n & 0xFF0000) | ((n >> 16) & 0xFF00) | (n & 0xFF));
                // Byte 1 holds Value bits 8-12 in its bits 3-7 and Value bits 13-15 in its bits
                // 0-2; both are moved back up, and n >> 32 supplies Value's low byte.
                Value = (ushort)((n & 0x700) << 5 | (n >> 3 & 0x1F00) | (n >> 32));
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                var address = UInt32.Parse(value.Substring(0, 6), System.Globalization.NumberStyles.AllowHexSpecifier);
                ushort val = UInt16.Parse(value.Substring(7, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                if (address < 0 || address > 0x3FFFFF)
                    throw new Exception("Address out of range.");
                Type = CodeType.RomPatch;
                Address = address;
                Value = val;
            }
            else
                throw new FormatException("The input string was not in the correct format.");
        }

        public GameGenie(uint address, ushort value)
        {
            if (address < 0 || address > 0x3FFFFF)
                throw new Exception("This code is out of range for GameGenie.");
            Type = CodeType.RomPatch;
            Address = address;
            Value = value;
        }

        public static implicit operator GameGenie(string value) => new GameGenie(value);
        public static implicit operator string(GameGenie value) => value.ToString();

        public override string ToString() => ToString(true);

        public string ToString(bool encrypted)
        {
            if (encrypted)
            {
                var code = "";
                // Packs the same byte order; e.g. Address 012345 and Value ABCD give CD 23 01 5D
                // 45, where 5D is 58 from Value bits 8-12 plus 5 from bits 13-15.
                long n = Value & 0xFF;
                n = (n << 8) | (Address >> 8) & 0xff;
                n = (n << 8) | (Address >> 16) & 0xff;
                n = (n << 8) | ((Value >> 5) & 0xF8 | (Value >> 13));
                n = (n << 8) | (Address & 0xff);
                // Takes five bits at a time from the bottom and prepends each character, so the
                // last character holds the lowest five bits.
                for (int i = 0; i < 8; i++)
                    code = charIndex[(int)((n >> (i * 5)) & 0x1F)] + code;
                return code.Insert(4, "-");
            }
            return $"{Address:X6}:{Value:X4}";
        }

    }
}
