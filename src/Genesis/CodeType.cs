/*
 * In this namespace, GameGenie codes are tagged RomPatch and ProActionReplay codes RamWrite.
 */
namespace CheatCode.Genesis
{
    public enum CodeType
    {
        RamWrite,
        RomPatch
    }
}
