/*
 * Two protection levels, Standard and Expert, with implicit values zero and one.
 */
namespace ATV71Protection
{
    public enum ProtectionLevelValues
    {
        Standard,
        Expert
    }
}
