/*
 * Download rights as ushort codes zero to three, from HasPassword to Free.
 */
namespace ATV71Protection
{
    public enum DownloadRightsValues : ushort
    {
        HasPassword = 0,
        NoPassword = 1,
        NotAllowed = 2,
		Free = 3
    }
}
