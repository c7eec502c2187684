/*
 * Converts between an eight-digit scrambled code, a plain "AAAA?CC:VV" string and the Address,
 * Value and Compare fields, with Type set to RomPatch and Compare always present. The scramble
 * runs 31 steps over a rolling key. At each step, the key's bit 30 is compared with one code bit,
 * a plain bit is emitted at the position given by Bitshifts, and the key is XORed with Xor
 * whenever that plain bit is 1. The constructor and ToString(true) walk the steps in the same
 * order with the same key updates, so each undoes the other.
 */
using System;
using System.Text.RegularExpressions;

namespace CheatCode.NES
{
    public class ProActionRocky : Code
    {
        public static Regex EncryptedFormat = new Regex("[a-f\\d]{8}", RegexOptions.IgnoreCase);
        public static Regex DecryptedFormat = new Regex("(?<Address>[a-f\\d]{4})\\?(?<Compare>[a-f\\d]{2})\\:(?<Value>[a-f\\d]{2})", RegexOptions.IgnoreCase);

        private static readonly int Key = 0x7E5EE93A;
        private static readonly int Xor = 0x5C184B91;
        /// <summary>
        /// Bitshifts[i] is the plain-bit position paired with step i; the steps run from i = 30
        /// down to 0.
        /// </summary>
        private static readonly int[] Bitshifts = new int[31] { 3, 13, 14, 1, 6, 9, 5, 0, 12, 7, 2, 8, 10, 11, 4, 19, 21, 23, 22, 20, 17, 16, 18, 29, 31, 24, 26, 25, 30, 27, 28 };

        public ProActionRocky(string value)
        {
            if (EncryptedFormat.IsMatch(value))
            {
                Type = CodeType.RomPatch;
                var key = Key;
                var n = 0;
                var v = int.Parse(value, System.Globalization.NumberStyles.HexNumber);
                // Dropping bit 0 lines the code's bit 31 up with bit 30, the bit each step tests;
                // the code's own bit 0 is never read, and ToString(true) always leaves it at 0.
                v >>= 1;
                for (var i = 30; i >= 0; i--)
                {
                    // A set bit means the key bit and the code bit differ, which decodes as a
                    // plain 1 and advances the key by Xor.
                    if (((key ^ v) & 0x40000000) != 0)
                    {
                        n |= 1 << Bitshifts[i];
                        key ^= Xor;
                    }
                    // Shifting both values moves the next lower code bit and the next key bit into
                    // position 30.
                    v <<= 1;
                    key <<= 1;
                }
                // Plain bits 0-15 are the address, with bit 15 forced on; bits 16-23 are Compare
                // and bits 24-31 are Value.
                Address = (ushort)((n & 0xffff) | 0x8000);
                Value = (byte)((n >> 24) & 0xff);
                Compare = (byte)((n >> 16) & 0xff);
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

        public ProActionRocky(ushort address, byte value, byte compare)
        {
            if (address < 0x8000)
                throw new Exception("This code is out of range for Pro Action Rocky.");
            Type = CodeType.RomPatch;
            Address = address;
            Value = value;
            Compare = compare;
        }

        public static implicit operator ProActionRocky(string value) => new ProActionRocky(value);
        public static implicit operator string(ProActionRocky value) => value.ToString();

        public override string ToString() => ToString(true);
        public string ToString(bool encrypt)
        {
            if (encrypt)
            {
                var key = Key;
                // Packs the fields the way the constructor unpacks them; address bit 15 is dropped
                // because decoding restores it.
                var num = (Value << 24) | (Compare.Value << 16) | (Address & 0x7FFF);
                var n = 0;
                for (var i = 30; i >= 0; i--)
                {
                    // Brings this step's plain bit to bit 0; when Value's top bit makes num
                    // negative, the arithmetic shift still leaves the correct bit there.
                    var value = (num >> Bitshifts[i]);
                    if ((((key >> 30) ^ value) & 1) == 1)
                        n |= 2 << i;
                    // The key advances on a plain 1, the same condition under which the
                    // constructor XORs it.
                    if ((value & 1) == 1)
                        key ^= Xor;
                    key <<= 1;
                }
                // Always eight digits, as EncryptedFormat requires, leading zeros included.
                return n.ToString("X8");
            }
            // Each constructor sets Compare, so the plain form always includes the ?CC part.
            return $"{Address:X4}?{Compare.Value:X2}:{Value:X2}";
        }

    }
}
