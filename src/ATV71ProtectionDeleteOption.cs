/*
 * Carries a password string and a modal result that starts as mrNone.
 */
namespace ATV71Protection
{
    public class ATV71ProtectionDeleteOption
    {
        public string password;
        public ModalResult modalResult = ModalResult.mrNone;
    }
}
