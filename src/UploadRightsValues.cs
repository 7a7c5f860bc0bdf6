/*
 * Upload rights as ushort codes: Free is zero, NeedPassword is one.
 */
namespace ATV71Protection
{
    public enum UploadRightsValues : ushort
    {
        Free,
        NeedPassword
    }
}
