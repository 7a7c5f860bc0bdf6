/*
 * Six modal outcomes; mrNone is the starting value in the option and rights classes.
 */
namespace ATV71Protection
{
    public enum ModalResult
    {
        mrCancel,
        mrOk,
        mrHelp,
		mrNone,
		mrError,
		mrCancelConfirm
    }
}
