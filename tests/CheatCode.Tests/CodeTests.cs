/*
 * Checks each cheat-code type in the library the same way. A code string becomes an object by
 * implicit conversion, and its address, value, optional compare byte and kind are read back. It is
 * then written both in its encoded form, through a string cast or ToString(), and in its plain hex
 * form, through ToString(false), shown as address?compare:value or address:value. Each type is
 * rebuilt from the plain form, and sometimes from numbers, so both directions meet. The last tests
 * check lower-case input and which exception type each bad string raises.
 */
using System;
using Xunit;

namespace CheatCode.Tests
{
    public class CodeTests
    {
        [Fact]
        public void GameboyGameGenieReadsAndWritesBothForms()
        {
            Gameboy.GameGenie code = "00A-17B-C49";
            Assert.Equal(0x4A17, code.Address);
            Assert.Equal(0x00, code.Value);
            Assert.Equal((byte)0xC8, code.Compare);
            Assert.Equal(Gameboy.CodeType.RomPatch, code.Type);
            Assert.Equal("00A-17B-C49", (string)code);
            // The plain form lists address, compare and value in that order, each in upper-case
            // hex with fixed width.
            Assert.Equal("4A17?C8:00", code.ToString(false));
            Assert.Equal("00A-17B-C49", new Gameboy.GameGenie("4A17?C8:00").ToString());
            // The numeric constructor takes address, value, then compare, which differs from the
            // order of the plain string, and must give the same encoded text as the two lines
            // above.
            Assert.Equal("00A-17B-C49", new Gameboy.GameGenie(0x4A17, 0x00, 0xC8).ToString());
            // xUnit's Assert.Throws matches the exact type, so this expects a plain Exception, not
            // a FormatException: the string is a well-formed plain code whose address this type
            // refuses.
            Assert.Throws<Exception>(() => new Gameboy.GameGenie("8A17?12:00"));
        }

        [Fact]
        public void GameboyGameSharkReadsAndWritesBothForms()
        {
            Gameboy.GameShark code = "0001 2345";
            Assert.Equal(0x0123, code.Address);
            Assert.Equal(0x45, code.Value);
            Assert.Equal(Gameboy.CodeType.RamWrite, code.Type);
            Assert.Equal("0001 2345", (string)code);
            Assert.Equal("0123:45", code.ToString(false));
            Assert.Equal("0001 2345", new Gameboy.GameShark("0123:45").ToString());
            // C123:45 is well formed, yet the Game Shark refuses it, so a plain Exception is
            // expected.
            Assert.Throws<Exception>(() => new Gameboy.GameShark("C123:45"));
        }

        [Fact]
        public void GenesisGameGenieReadsAndWritesBothForms()
        {
            Genesis.GameGenie code = "RFAA-A6VR";
            Assert.Equal(0x00402Eu, code.Address);
            Assert.Equal(0x4E71, code.Value);
            Assert.Equal(Genesis.CodeType.RomPatch, code.Type);
            Assert.Equal("RFAA-A6VR", (string)code);
            // Genesis plain codes use six hex digits for the address and four for the value.
            Assert.Equal("00402E:4E71", code.ToString(false));
            Assert.Equal("RFAA-A6VR", new Genesis.GameGenie("00402E:4E71").ToString());
        }

        [Fact]
        public void GenesisProActionReplayReadsAndWritesBothForms()
        {
            Genesis.ProActionReplay code = "FF12340005";
            Assert.Equal(0xFF1234u, code.Address);
            Assert.Equal(0x0005, code.Value);
            Assert.Equal(Genesis.CodeType.RamWrite, code.Type);
            // The encoded Pro Action Replay text here is the plain form without its colon, as the
            // two asserts show.
            Assert.Equal("FF12340005", (string)code);
            Assert.Equal("FF1234:0005", code.ToString(false));
            Assert.Equal("FF12340005", new Genesis.ProActionReplay("FF1234:0005").ToString());
        }

        [Fact]
        public void NesGameGenieReadsAndWritesBothForms()
        {
            NES.GameGenie code = "SXIOPO";
            Assert.Equal(0x91D9, code.Address);
            Assert.Equal(0xAD, code.Value);
            // A six-letter NES code carries no compare byte, so Compare is null and the plain form
            // has no ?xx part. The eight-letter code below adds compare 12.
            Assert.Null(code.Compare);
            Assert.Equal(NES.CodeType.RomPatch, code.Type);
            Assert.Equal("SXIOPO", (string)code);
            Assert.Equal("91D9:AD", code.ToString(false));
            Assert.Equal("SXIOPO", new NES.GameGenie("91D9:AD").ToString());
            var compared = new NES.GameGenie("SXSOPPZO");
            Assert.Equal("91D9?12:AD", compared.ToString(false));
            Assert.Equal("SXSOPPZO", new NES.GameGenie(0x91D9, 0xAD, 0x12).ToString());
            // Checks decoding of a second eight-letter code on its own, without a round trip.
            Assert.Equal("8B03?01:00", new NES.GameGenie("AAEAULPA").ToString(false));
            // 1234:56 is a valid plain form, but the NES Game Genie refuses its address with a
            // plain Exception.
            Assert.Throws<Exception>(() => new NES.GameGenie("1234:56"));
        }

        [Fact]
        public void NesProActionReplayReadsAndWritesBothForms()
        {
            NES.ProActionReplay code = "0001 2345";
            Assert.Equal(0x0123, code.Address);
            Assert.Equal(0x45, code.Value);
            Assert.Equal(NES.CodeType.RamWrite, code.Type);
            Assert.Equal("0001 2345", (string)code);
            Assert.Equal("0123:45", code.ToString(false));
            Assert.Equal("0001 2345", new NES.ProActionReplay("0123:45").ToString());
        }

        [Fact]
        public void NesProActionRockyReadsAndWritesBothForms()
        {
            NES.ProActionRocky code = "CA6AB4B0";
            Assert.Equal(0x8123, code.Address);
            Assert.Equal(0x67, code.Value);
            Assert.Equal((byte)0x45, code.Compare);
            Assert.Equal(NES.CodeType.RomPatch, code.Type);
            Assert.Equal("CA6AB4B0", (string)code);
            Assert.Equal("8123?45:67", code.ToString(false));
            Assert.Equal("CA6AB4B0", new NES.ProActionRocky("8123?45:67").ToString());
            // Uses the implicit conversion to string. The expected text begins with a zero, so
            // this checks that the leading digit is kept in all eight characters and that the
            // padded text reads back to 8000?00:BB.
            string leadingZero = new NES.ProActionRocky(0x8000, 0xBB, 0x00);
            Assert.Equal("09C23BE8", leadingZero);
            Assert.Equal("8000?00:BB", new NES.ProActionRocky(leadingZero).ToString(false));
            Assert.Throws<Exception>(() => new NES.ProActionRocky("1234?45:67"));
        }

        [Fact]
        public void SuperNesGameGenieReadsAndWritesBothForms()
        {
            SuperNES.GameGenie code = "C2C2-D4A4";
            Assert.Equal(0x00A8DBu, code.Address);
            Assert.Equal(0xAD, code.Value);
            Assert.Equal(SuperNES.CodeType.RomPatch, code.Type);
            Assert.Equal("C2C2-D4A4", (string)code);
            Assert.Equal("00A8DB:AD", code.ToString(false));
            // Encodes a plain form that is never decoded in this test, so encoding is checked on
            // its own.
            Assert.Equal("3CA4-0DAD", new SuperNES.GameGenie("00C123:EA").ToString());
        }

        [Fact]
        public void SuperNesProActionReplayReadsAndWritesBothForms()
        {
            SuperNES.ProActionReplay code = "7E0DBE05";
            Assert.Equal(0x7E0DBEu, code.Address);
            Assert.Equal(0x05, code.Value);
            Assert.Equal(SuperNES.CodeType.RamWrite, code.Type);
            Assert.Equal("7E0DBE05", (string)code);
            Assert.Equal("7E0DBE:05", code.ToString(false));
            Assert.Equal("7E0DBE05", new SuperNES.ProActionReplay("7E0DBE:05").ToString());
        }

        [Fact]
        public void GameGenieLettersReadTheSameInLowerCase()
        {
            // Parsing ignores letter case, but ToString writes upper case, so each result differs
            // from its input only in case.
            Assert.Equal("SXIOPO", new NES.GameGenie("sxiopo").ToString());
            Assert.Equal("RFAA-A6VR", new Genesis.GameGenie("rfaa-a6vr").ToString());
            Assert.Equal("DD62-6DAD", new SuperNES.GameGenie("dd62-6dad").ToString());
        }

        [Fact]
        public void RefusesStringsInNeitherFormAndAddressesOutOfRange()
        {
            // "hello" fits neither form, so each type must throw exactly FormatException.
            // Assert.Throws would fail on a subclass of it or on a plain Exception.
            Assert.Throws<FormatException>(() => new Gameboy.GameGenie("hello"));
            Assert.Throws<FormatException>(() => new Gameboy.GameShark("hello"));
            Assert.Throws<FormatException>(() => new Genesis.GameGenie("hello"));
            Assert.Throws<FormatException>(() => new Genesis.ProActionReplay("hello"));
            Assert.Throws<FormatException>(() => new NES.GameGenie("hello"));
            Assert.Throws<FormatException>(() => new NES.ProActionReplay("hello"));
            Assert.Throws<FormatException>(() => new NES.ProActionRocky("hello"));
            Assert.Throws<FormatException>(() => new SuperNES.GameGenie("hello"));
            Assert.Throws<FormatException>(() => new SuperNES.ProActionReplay("hello"));
            // 8000:01 parses but is refused by the NES Pro Action Replay, which accepted 0123:45
            // above.
            Assert.Throws<Exception>(() => new NES.ProActionReplay("8000:01"));
            // The Super NES Pro Action Replay above accepts 7E0DBE:05, but the Game Genie refuses
            // the same plain code.
            Assert.Throws<Exception>(() => new SuperNES.GameGenie("7E0DBE:05"));
            // The Genesis Pro Action Replay accepted FF1234:0005 above but refuses 001234:0005.
            Assert.Throws<Exception>(() => new Genesis.ProActionReplay("001234:0005"));
        }
    }
}
