/*
 * Holds one decoded code: its type, a uint address and a byte value.
 */
using System;

namespace CheatCode.SuperNES
{
    public class Code
    {
        public CodeType Type { set; get; }
        public uint Address { get; set; }
        public byte Value { get; set; }
    }
}
