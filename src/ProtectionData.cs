namespace ATV71Protection
{
    /// <summary>
    /// The protection settings read from the drive
    /// </summary>
    public class ProtectionData
    {
        private readonly bool isProtected;

        public ProtectionData(UploadRightsValues uploadRights, DownloadRightsValues downloadRights, bool isProtected)
        {
            UploadRights = uploadRights;
            DownloadRights = downloadRights;
            this.isProtected = isProtected;
        }

        public UploadRightsValues UploadRights { get; private set; }

        public DownloadRightsValues DownloadRights { get; private set; }

        /// <summary>
        /// True when a code is set on the drive
        /// </summary>
        public bool IsProtected()
        {
            return isProtected;
        }
    }
}
