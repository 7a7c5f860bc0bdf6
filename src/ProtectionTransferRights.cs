/*
 * Holds three flags for upload and download password or unlock needs, plus a modal result starting
 * at mrNone.
 */
namespace ATV71Protection
{
    public class ProtectionTransferRights
    {
        public bool uploadNeedPassword;
        public bool downloadNeedPassword;
		public bool downloadNeedUnlocked;
		public ModalResult modalResult = ModalResult.mrNone;
    }
}
