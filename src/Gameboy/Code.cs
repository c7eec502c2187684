/*
 * Holds one decoded code: its type, address, value and an optional compare byte.
 */
using System;

namespace CheatCode.Gameboy
{
    public class Code
    {
        public CodeType Type { set; get; }
        public ushort Address { get; set; }
        public byte Value { get; set; }
        public byte? Compare { get; set; }
    }
}
