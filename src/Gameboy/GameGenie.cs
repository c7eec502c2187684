/*
 * Converts between a scrambled hyphenated code, a plain "AAAA:VV" or "AAAA?CC:VV" string, and the
 * Address, Value and Compare fields, with Type set to RomPatch. The string constructor tries the
 * scrambled pattern first and falls back to the plain one. ToString(true) rebuilds the scrambled
 * form, and that output parses back to the same fields. The plain-string and numeric constructors
 * reject addresses at 8000 and above. Compare is set only when the scrambled code has a third
 * group or the plain one has a ?CC part.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.Gameboy
{
    public class GameGenie : Code
    {
        /// <summary>
        /// Three-digit hex groups joined by hyphens; the optional third group carries Compare.
        /// </summary>
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{3}\\-[a-f\\d]{3}(\\-[a-f\\d]{3})?", RegexOptions.IgnoreCase);
        /// <summary>
        /// Named groups let the constructor read Address, an optional Compare and Value, e.g.
        /// "4123?5A:3A".
        /// </summary>
        public static Regex DecryptedFormat = new Regex("(?<Address>[a-f\\d]{4})(?:\\?(?<Compare>[a-f\\d]{2}))?\\:(?<Value>[a-f\\d]{2})", RegexOptions.IgnoreCase);

        public GameGenie(string value)
        {
            if (EncryptedFormat.IsMatch(value))
            {
                Type = CodeType.RomPatch;
                // With the hyphens removed, digits 0-1 are Value, 2-5 are the scrambled address
                // and 6-8 are the compare group when present, so hex has 6 or 9 characters.
                var hex = value.Replace("-", "");
                Address = ushort.Parse(hex.Substring(2, 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                Value = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                // The last of the four address digits is inverted and moved to the top; e.g. 123B
                // becomes (~B & F) = 4 placed above 123, giving 4123.
                Address = (ushort)((~(Address) & 0x0F) << 12 | (Address >> 4 & 0xfff));
                if (hex.Length == 9)
                {
                    // Only the first and third digits of the compare group carry data; the middle
                    // digit is not read here.
                    Compare = byte.Parse(hex.Substring(6, 1) + hex.Substring(8, 1), System.Globalization.NumberStyles.AllowHexSpecifier);
                    // Rotates the byte right by two, since the & 0xFC keeps only the two low bits
                    // shifted up into bits 6-7; with the XOR below, this undoes the
                    // XOR-then-rotate-left in ToString.
                    Compare = (byte?)(Compare >> 2 | (((Compare << 6) & 0xFC)));
                    Compare = (byte?)(Compare ^ 0xBA);
                }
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
                // Only 0000-7FFF, the ROM that a RomPatch code patches, is accepted, matching the
                // other constructor.
                if (address >= 0x8000)
                    throw new Exception("Address out of range.");
                Type = CodeType.RomPatch;
                Address = address;
                Value = val;
                Compare = comp;
            }
            else
                throw new FormatException("The input string was not in the correct format.");
        }

        /// <summary>
        /// With compare left null, ToString(true) produces a two-group code.
        /// </summary>
        public GameGenie(ushort address, byte value, byte? compare = null)
        {
            if (address >= 0x8000)
                throw new Exception("This code is out of range for GameGenie.");
            Type = CodeType.RomPatch;
            Address = address;
            Value = value;
            Compare = compare;
        }

        public static implicit operator GameGenie(string value) => new GameGenie(value);
        /// <summary>
        /// Goes through ToString(), so the result is the scrambled form.
        /// </summary>
        public static implicit operator string(GameGenie value) => value.ToString();

        public override string ToString() => ToString(true);

        public string ToString(bool encrypted)
        {
            if (encrypted)
            {
                // Writes Value's two digits followed by the scrambled address; e.g. Value 3A and
                // Address 4123 give s = B | 1230 = 123B and "3A123B".
                var code = Value.ToString("X2");
                ushort s = Address;
                s = (ushort)((~(s >> 12) & 0x0F) | (s & 0xFFF) << 4);
                code += s.ToString("X4");
                if (Compare.HasValue)
                {
                    // Reverses the constructor's steps: XOR with BA, then rotate left by two
                    // within the byte.
                    byte val = Compare.Value;
                    val = (byte)(val ^ 0xBA);
                    val = (byte)(((val >> 6) | (val << 2)) & 0xFF);
                    // Inserts a middle digit, the rotated byte's high digit XOR 8, between its two
                    // digits; e.g. 5A becomes "5DA" because 5 ^ 8 = D.
                    code += val.ToString("X2").Insert(1, (((val >> 4) ^ 8)).ToString("X1"));
                    // The hyphen at 6 goes in before the one at 3, so both positions count in the
                    // undashed string, giving shapes like "3A1-23B-5DA".
                    code = code.Insert(6, "-");
                }
                code = code.Insert(3, "-");
                return code;
            }
            else
            {
                // Mirrors DecryptedFormat, so the string constructor parses this back.
                if (Compare.HasValue)
                    return $"{Address:X4}?{Compare.Value:X2}:{Value:X2}";
                return $"{Address:X4}:{Value:X2}";
            }
        }

    }
}
