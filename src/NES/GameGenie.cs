/*
 * Converts between six- or eight-letter codes over a 16-letter alphabet, the plain "AAAA:VV" or
 * "AAAA?CC:VV" strings, and the Address, Value and Compare fields, with Type set to RomPatch. Each
 * letter is a four-bit nibble. The constructor gathers the nibbles into n and picks scattered bits
 * out for each field, and ToString(true) spreads the same bits back, adding Compare only in
 * eight-letter codes. Address bit 15 is never stored in a code: decoding sets it, and the plain
 * and numeric constructors reject addresses below 8000.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.NES
{
    public class GameGenie : Code
    {
        public static Regex EncryptedFormat = new Regex("[APZLGITYEOXUKSVN]{6,8}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("(?<Address>[a-f\\d]{4})(?:\\?(?<Compare>[a-f\\d]{2}))?\\:(?<Value>[a-f\\d]{2})", RegexOptions.IgnoreCase);

        /// <summary>
        /// A letter's index here is its nibble value, so A is 0 and P is 1.
        /// </summary>
        static readonly string charIndex = "APZLGITYEOXUKSVN";

        public GameGenie(string value)
        {
            if (EncryptedFormat.IsMatch(value))
            {
                Type = CodeType.RomPatch;
                var n = 0;
                // The first letter lands in the highest nibble; eight letters fill all 32 bits of
                // the int.
                for (var i = 0; i < value.Length; i++)
                {
                    n <<= 4;
                    n |= charIndex.IndexOf(char.ToUpperInvariant(value[i]));
                }
                // Value bit 3 comes from bit 3 of the last letter, read before the shift below
                // moves it.
                Value = (byte)(n & 0b1000);
                // Moves a six-letter code up two nibbles so both lengths share one layout: letter
                // 1 at bits 28-31 down to letter 6 at bits 8-11.
                if (value.Length == 6)
                    n <<= 8;
                // Value's high nibble is letter 1's bit 3 above letter 2's bits 0-2; Value bits
                // 0-2 come from letter 1's bits 0-2 on the next line.
                Value |= (byte)(((n >> 28 & 8) | (n >> 24 & 7)) << 4);
                Value |= (byte)(n >> 28 & 7);
                // Address is built one nibble at a time. Bits 12-14 come from letter 4, bit 11
                // from letter 5's bit 3 and bits 8-10 from letter 6. Then bit 7 comes from letter
                // 2's bit 3 and bits 4-6 from letter 3. Finally bit 3 comes from letter 4's bit 3
                // and bits 0-2 from letter 5.
                Address = (ushort)(((n & 0b111_0000_0000_0000_0000) >> 16 << 4) | (n & 0b1000_0000_0000_0000) >> 12 | (n & 0b111_0000_0000) >> 8);
                Address = (ushort)((Address << 4) | (n & 0b1000_0000_0000_0000_0000_0000_0000) >> 24 | (n & 0b111_0000_0000_0000_0000_0000) >> 20);
                Address = (ushort)((Address << 4) | (n & 0b1000_0000_0000_0000_0000) >> 16 | (n & 0b111_0000_0000_0000) >> 12 | 0x8000);
                // Compare bit 7 is letter 7's bit 3, bits 4-6 are letter 8, bit 3 is letter 6's
                // bit 3 and bits 0-2 are letter 7; in six-letter codes, letter 6's bit 3 is Value
                // bit 3 instead.
                if (value.Length == 8)
                    Compare = (byte)(((n & 0b1000_0000) >> 4 | (n & 0b111)) << 4 | (n & 0b1000_0000_0000) >> 8 | (n & 0b111_0000) >> 4);
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                ushort address;
                byte val;
                byte? comp = null;
                var m = DecryptedFormat.Match(value);
                address = UInt16.Parse(m.Groups["Address"].Value, System.Globalization.NumberStyles.HexNumber);
                val = byte.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber);
                if (m.Groups["Compare"].Success)
                    comp = byte.Parse(m.Groups["Compare"].Value, System.Globalization.NumberStyles.HexNumber);
                if (address < 0x8000)
                    throw new Exception("Address out of range.");
                Type = CodeType.RomPatch;
                Address = address;
                Value = val;
                Compare = comp;
            }
            else
                throw new FormatException("The input string was not in the correct format.");
        }

        public GameGenie(ushort address, byte value, byte? compare = null)
        {
            if (address < 0x8000)
                throw new Exception("This code is out of range for GameGenie.");
            Type = CodeType.RomPatch;
            Address = address;
            Value = value;
            Compare = compare;
        }

        public static implicit operator GameGenie(string value) => new GameGenie(value);
        public static implicit operator string(GameGenie value) => value.ToString();

        public override string ToString() => ToString(true);

        public string ToString(bool encrypted)
        {
            if (encrypted)
            {
                var code = "";
                // Builds nibbles from letter 1 onward, each shift making room for the next; e.g.
                // Address 8001 and Value 00 with no Compare leave only letter 5 at 1, giving
                // "AAAAPA".
                int n = ((Value & 0b1000_0000) >> 4 | (Value & 0b111)) << 4 | (Address & 0b1000_0000) >> 4 | (Value & 0b111_0000) >> 4;
                n = (((n << 4) | (Address & 0b0111_0000) >> 4) << 4 | (Address & 0b1000) | (Address & 0b111_0000_0000_0000) >> 12);
                n = ((n << 4) | (Address & 0b1000_0000_0000) >> 8 | Address & 0b111);
                if (Compare.HasValue)
                {
                    // Sets bit 3 of letter 3, which six-letter output leaves at 0; the constructor
                    // does not read that bit and goes by length instead.
                    n |= 0x800;
                    // Adds letters 6-8: Compare bit 3 with Address bits 8-10, Compare bit 7 with
                    // Compare bits 0-2, and Value bit 3 with Compare bits 4-6.
                    n = (((n << 4) | Compare.Value & 0b1000 | (Address & 0b111_0000_0000) >> 8) << 4 | (Compare.Value & 0b1000_0000) >> 4 | (Compare.Value & 0b111)) << 4 | Value & 0b1000 | (Compare.Value & 0b111_0000) >> 4;
                }
                else
                    n = ((n << 4) | Value & 0b1000 | (Address & 0b111_0000_0000) >> 8);
                // Emits from the lowest nibble upward, prepending each letter, so the first letter
                // is the highest nibble.
                for (var i = 0; i < (Compare.HasValue ? 8 : 6); i++)
                    code = charIndex[(n >> (i * 4)) & 0xf] + code;
                return code;
            }
            else
            {
                if (Compare.HasValue)
                    return $"{Address:X4}?{Compare.Value:X2}:{Value:X2}";
                return $"{Address:X4}:{Value:X2}";
            }
        }

    }
}
