/*
 * Lists four dialog outcomes, pairing cancel with no and yes with OK.
 */
namespace ATV71Protection
{
    public enum DialogBoxResult
    {
        CancelOrNo,
        YesOrOK,
        Continue,
        Help
    }
}
