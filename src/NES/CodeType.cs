/*
 * Here GameGenie and ProActionRocky codes are tagged RomPatch and ProActionReplay codes RamWrite.
 */
namespace CheatCode.NES
{
    public enum CodeType
    {
        RamWrite,
        RomPatch
    }
}
