namespace ATV71Protection
{
    using ArchitectureLayer.Services;
    using DD.SysDev.Architecture;

    /// <summary>
    /// Service checking the transfer rights (upload | download) of the connected device
    /// </summary>
    internal class ProtectionCheckTransferRights : SynchronousService
    {
        #region Services identifiers
        /// <summary>
        /// Service identifier
        /// </summary>
        public const string _ServiceId = "ATV71ProtectionCheckTransferRights";
        #endregion

        #region Service arguments index
        /// <summary>
        /// The service argument index for passing operation identifier (upload | download)
        /// </summary>
        private const int _OperationIdServiceArgumentIndex = 0;
        #endregion

        #region Operation identifier
        /// <summary>
        /// The identifier for upload operation
        /// </summary>
        public const int _UploadOperationId = 0;

        /// <summary>
        /// The identifier for download operation
        /// </summary>
        public const int _DownloadOperationId = 1;
        #endregion

        #region Operation status enumeration
        /// <summary>
        /// Unknown operation status
        /// </summary>
        public const int _OperationNotManaged = -1;

        /// <summary>
        /// Operation not allowed status
        /// </summary>
        public const int _OperationNotAllowed = 0;

        /// <summary>
        /// Operation allowed status
        /// </summary>
        public const int _OperationAllowed = 1;

        /// <summary>
        /// Operation allowed with password status
        /// </summary>
        public const int _OperationAllowedWithPassword = 2;
        #endregion

        #region Attributes
        /// <summary>
        /// The device brick owning the service
        /// </summary>
        private readonly IDeviceBrick ownerDeviceBrick;

        /// <summary>
        /// The protection manager
        /// </summary>
        private readonly ATV71ProtectionManager protectionManager;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ProtectionCheckTransferRights(IDeviceBrick serviceOwner) : base(_ServiceId, (IServiceOwner)serviceOwner)
        {
            // Get the owner device brick
            ownerDeviceBrick = serviceOwner;

            // Create the instance of the protection manager
            protectionManager = new ATV71ProtectionManager(ownerDeviceBrick);
        }
        #endregion

        #region SynchronousService overrides
        /// <summary>
        /// Returns the status of the requested operation (upload | download)
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            int operationStatus = _OperationNotManaged;

            if (arguments.Length > _OperationIdServiceArgumentIndex && arguments[_OperationIdServiceArgumentIndex] is int)
            {
                int operationId = (int)arguments[_OperationIdServiceArgumentIndex];

                switch (operationId)
                {
                    case _UploadOperationId:
                        {
                            ProtectionData protectionData = protectionManager.GetOnlineProtectionData();
                            if (protectionData != null)
                            {
                                if (protectionData.UploadRights == UploadRightsValues.NeedPassword && protectionData.IsProtected())
                                {
                                    operationStatus = _OperationAllowedWithPassword;
                                }
                                else
                                {
                                    operationStatus = _OperationAllowed;
                                }
                            }
                            break;
                        }

                    case _DownloadOperationId:
                        {
                            ProtectionData protectionData = protectionManager.GetOnlineProtectionData();
                            if (protectionData != null)
                            {
                                switch (protectionData.DownloadRights)
                                {
                                    case DownloadRightsValues.NotAllowed:
                                        operationStatus = _OperationNotAllowed;
                                        break;
                                    case DownloadRightsValues.Free:
                                        operationStatus = _OperationAllowed;
                                        break;
                                    case DownloadRightsValues.HasPassword:
                                        operationStatus = _OperationAllowedWithPassword;
                                        break;
                                    case DownloadRightsValues.NoPassword:
                                        operationStatus = _OperationAllowed;
                                        break;
                                }
                            }
                            break;
                        }
                }
            }

            return new object[] { operationStatus };
        }
        #endregion
    }
}
