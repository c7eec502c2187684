/*
 * Holds one decoded code: its type, a uint address and a 16-bit value.
 */
using System;

namespace CheatCode.Genesis
{
    public class Code
    {
        public CodeType Type { set; get; }
        public uint Address { get; set; }
        public ushort Value { get; set; }
    }
}
