/*
 * Converts between a substituted "XXXX-XXXX" hex code, a plain "AAAAAA:VV" string and the
 * Address/Value fields, with Type set to RomPatch. Each code digit is replaced by its index in
 * charIndex to form a 32-bit n. The top byte of n is Value, and its low 24 bits hold the address
 * in shuffled two- and four-bit pieces; ToString(true) does the reverse. The plain and numeric
 * constructors reject addresses 7E0000-7FFFFF.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.SuperNES
{
    public class GameGenie : Code
    {
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{4}\\-[a-f\\d]{4}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("[a-f\\d]{6}\\:[a-f\\d]{2}", RegexOptions.IgnoreCase);

        /// <summary>
        /// Holds each hex digit once, so a digit's position here is the nibble it stands for: D is
        /// 0 and F is 1.
        /// </summary>
        static readonly string charIndex = "DF4709156BC8A23E";

        public GameGenie(string value)
        {
            if (EncryptedFormat.IsMatch(value))
            {
                Type = CodeType.RomPatch;
                var hex = value.Replace("-", "");
                uint n = 0;
                for (var i = 0; i < 8; i++)
                    n = n << 4 | (uint)charIndex.IndexOf(hex.Substring(i, 1).ToUpperInvariant());
                Value = (byte)((n >> 24) & 0xff);
                // Address nibbles are assembled from the top: bits 20-23 from n bits 10-13, bits
                // 16-19 from n bits 2-5, and bits 12-15 from n bits 20-23.
                Address = ((n >> 10) & 0x0003) | ((n >> 10) & 0x000c);
                Address = (Address << 4) | ((n >> 2) & 0x0003) | ((n >> 2) & 0x000c);
                Address = (Address << 4) | ((n >> 20) & 0x000f);
                // Bits 10-11 come from n bits 0-1 and bits 8-9 from n bits 14-15, so this nibble
                // draws on two separate places; then bits 4-7 come from n bits 16-19 and bits 0-3
                // from n bits 6-9.
                Address = (Address << 4) | (n & 0x0003) << 2 | ((n >> 14) & 0x0003);
                Address = (Address << 4) | ((n >> 16) & 0x000f);
                Address = (Address << 4) | ((n >> 6) & 0x0003) | ((n >> 6) & 0x000c);
            }
            else if (DecryptedFormat.IsMatch(value))
            {
                // Removing the colon leaves eight hex digits. The top address digits can make n
                // negative, but the uint cast before the shift recovers the address; e.g.
                // "808000:EA" gives Address 808000 and Value EA.
                var n = Int32.Parse(value.Replace(":", ""), System.Globalization.NumberStyles.HexNumber);
                var address = (UInt32)n >> 8;
                var val = (byte)(n & 0xFF);
                if (address >= 0x7E0000 && address <= 0x7FFFFF)
                    throw new Exception("Address out of range.");
                Type = CodeType.RomPatch;
                Address = address;
                Value = val;
            }
            else
                throw new FormatException("The input string was not in the correct format.");
        }

        public GameGenie(uint address, byte value)
        {
            address &= 0xFFFFFF;  // Clear top byte if it has data
            // Only this range is refused; any other 24-bit address is accepted.
            if (address >= 0x7E0000 && address <= 0x7FFFFF)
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
                uint n = Value;
                n = n << 4 | (Address >> 12) & 0xf;
                n = n << 4 | (Address >> 4) & 0xf;
                // Address bits 22-23 go in without a mask; both constructors store at most 24
                // bits, so only two bits arrive here.
                n = n << 4 | (Address >> 6) & 0xc | Address >> 22;
                n = n << 4 | (Address >> 18) & 0xc | (Address >> 2) & 0x3;
                n = n << 4 | (Address & 0x3) << 2 | (Address >> 18) & 0x3;
                n = n << 4 | (Address >> 14) & 0xc | (Address >> 10) & 0x3;
                // Each nibble of n is replaced by the charIndex digit at that position, prepending
                // from the lowest nibble.
                for (int i = 0; i < 8; i++)
                    code = charIndex[(int)((n >> (i * 4)) & 0xf)] + code;
                return code.Insert(4, "-");
            }
            return $"{Address:X6}:{Value:X2}";
        }

    }
}
