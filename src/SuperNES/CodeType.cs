/*
 * Here GameGenie codes are tagged RomPatch and ProActionReplay codes RamWrite.
 */
namespace CheatCode.SuperNES
{
    public enum CodeType
    {
        RamWrite,
        RomPatch
    }
}
