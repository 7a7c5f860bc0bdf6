namespace ATV71Protection
{
    using DD.SysDev.Architecture;
    using DD.SysDev.Device;

    /// <summary>
    /// Reads and changes the protection settings of the connected drive through its device brick
    /// </summary>
    public class ATV71ProtectionManager
    {
        #region Drive parameters
        /// <summary>
        /// The upload rights (UploadRightsValues)
        /// </summary>
        private const string _UploadRightsParameter = "UploadRights";

        /// <summary>
        /// The download rights (DownloadRightsValues)
        /// </summary>
        private const string _DownloadRightsParameter = "DownloadRights";

        /// <summary>
        /// 1 when a code is set on the drive
        /// </summary>
        private const string _CodeSetParameter = "CodeSet";

        /// <summary>
        /// The code unlocking the drive
        /// </summary>
        private const string _UnlockParameter = "Unlock";

        /// <summary>
        /// The drive's code, 0 for none
        /// </summary>
        private const string _CodeParameter = "Code";
        #endregion

        #region Attributes
        /// <summary>
        /// The drive
        /// </summary>
        private readonly DeviceBrick drive;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ATV71ProtectionManager(IDeviceBrick deviceBrick)
        {
            drive = (DeviceBrick)deviceBrick;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reads the protection settings of the drive
        /// </summary>
        /// <returns>The protection data, or null when the drive does not answer</returns>
        public ProtectionData GetOnlineProtectionData()
        {
            ushort uploadRights;
            ushort downloadRights;
            ushort codeSet;
            if (drive.Read(_UploadRightsParameter, out uploadRights)
                && drive.Read(_DownloadRightsParameter, out downloadRights)
                && drive.Read(_CodeSetParameter, out codeSet))
            {
                return new ProtectionData((UploadRightsValues)uploadRights, (DownloadRightsValues)downloadRights, codeSet != 0);
            }
            return null;
        }

        /// <summary>
        /// Unlocks the drive with the code and clears its code
        /// </summary>
        /// <returns>{ drive answered, protection deleted }</returns>
        public object[] DeleteProtection(ushort code)
        {
            ushort codeSet = 1;
            bool answered = drive.Write(_UnlockParameter, code)
                            && drive.Write(_CodeParameter, 0)
                            && drive.Read(_CodeSetParameter, out codeSet);
            return new object[] { answered, answered && codeSet == 0 };
        }

        /// <summary>
        /// Stores the protection settings in the drive's non-volatile memory
        /// </summary>
        public void FinalizeProtection()
        {
            drive.Store();
        }
        #endregion
    }
}
