/*
 * Runs the delete-password function for the drive. It shows a password dialog on a separate thread
 * and asks a protection manager to remove the protection using the number the user typed. It
 * reports the outcome in a message box and repeats until deletion succeeds or the dialog ends with
 * anything other than OK. ExecuteFunction and the dialog thread share the error flag and the last
 * typed password, which ShowDialogBox hands back to the dialog on each pass. The protection
 * manager is finalized once the loop ends.
 */
using System;
using System.Globalization;
using System.Threading;
using DD.FM;
using DD.FM.Architecture;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using ATV71CommonMessageBox;
using ArchitectureLayer.Architecture;
using ATV71Protection.Properties;

namespace ATV71Protection
{
    public class ProtectionDeletePassword : FunctionService
    {
        new public const string _FunctionModelId = "ProtectionDeletePasswordFunction" ;
        new public const string _ServiceId = "ProtectionDeletePasswordFunction";

        private const string _DriveFunctionsModelId = "DEV#DriveFunctions";
        /// <summary>
        /// Handed to each dialog showing. It is set to 1 after a pass whose deletion call returned
        /// false in its first slot, and reset to 0 at the start of a run and on success.
        /// </summary>
        private int error = 0;
        private readonly FunctionsManagerBrick functionManager;
        public static readonly string _DeletePasswordFunctionPath;
        readonly IDeviceBrick m_DeviceBrick; 
        private string strPassword = "";

        /// <summary>
        /// Builds the element path from a model node for the drive functions and a configuration
        /// node for this function.
        /// </summary>
        static ProtectionDeletePassword()
        {
            string[] nodes = new string[2];
            nodes[0] = ElementPath._CreateNode("MDL", _DriveFunctionsModelId);
            nodes[1] = ElementPath._CreateNode("CFG", "ProtectionDeletePasswordFunction");
            _DeletePasswordFunctionPath = ElementPath._CreatePathFromNodes(nodes);
        }
        
        public ProtectionDeletePassword(IArchitectureElement serviceOwner)
            : base(_FunctionModelId, _ServiceId, serviceOwner)
        {

            this.m_DeviceBrick = (IDeviceBrick)serviceOwner; 
            // serviceOwner must be an IDeviceBrick, because the cast throws otherwise. The
            // functions manager found here by a domain-based id is what ShowDialogBox uses to
            // display the dialog.
            this.functionManager = this.m_DeviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick >(string.Format("{0}#FunctionModule#FunctionModule.DD.UserFunctions", this.m_DeviceBrick.Kernel.DomainId));

        }

        protected override bool ExecuteFunction()
        {
            this.error = 0;
            bool boFinished = false;
            object[] res = null;
            ATV71ProtectionManager drivemgr = new ATV71ProtectionManager(this.m_DeviceBrick);
            DeferredDialogBox.ModalParam param = new DeferredDialogBox.ModalParam(ProtectionDeletePasswordDlg.ModalResult.mrOk );
         
            do
            {
                Thread thread = new Thread(ShowDialogBox);
                thread.Start(param);
                // Blocks until the dialog signals it is about to close, so its result and entered
                // values are read only after this point.
                param.BeforeClosing.WaitOne();
                if (param.Result != null && (ProtectionDeletePasswordDlg.ModalResult)param.Result == ProtectionDeletePasswordDlg.ModalResult.mrOk)
                {
                    // Param[0] holds the entered text. ushort.Parse throws for anything other than
                    // an integer from 0 to 65535, and nothing here catches that.
                    this.strPassword = (string)((object[])param.Param)[0]; 
                    res = drivemgr.DeleteProtection(ushort.Parse(this.strPassword, CultureInfo.InvariantCulture));
                    // When res[0] is false, the error flag is set and the dialog reopens. When
                    // res[0] is true and res[1] is false, a warning is shown and the dialog
                    // reopens with the flag unchanged.
                    if ((bool)res[0])
                    {
                        if ((bool)res[1])
                        {
                            boFinished = true;
                            this.error = 0;
                            CommonMessageBox.ShowModal(new MsgConf(MsgIco.Information, MsgStyle.Modal, MsgBt.Ok,
                                ProtectionResources.PROTECTION_TITLE_DELETE_PASSWORD), new System.Collections.Generic.List<string>() { ProtectionResources.PROTECTION_PASSWORD_DELETION_SUCCESSFULL },
                                this.kernel);

                        }
                        else
                        {
                            CommonMessageBox.ShowModal(new MsgConf(MsgIco.Warning, MsgStyle.Modal, MsgBt.Ok,
                                ProtectionResources.PROTECTION_TITLE_DELETE_PASSWORD), new System.Collections.Generic.List<string>() { ProtectionResources.PROTECTION_PASSWORD_DELETION_FAILED },
                                this.kernel);

                        }
                    }
                    else
                    {
                        this.error = 1;
                    }
                }
                else
                {
                    boFinished = true;
                }
                // Lets the dialog finish closing and waits for its thread, so only one dialog
                // thread exists at a time.
                param.CloseDialogBox.Set();
                thread.Join();

            }
            while (!boFinished);
            // Reached on every loop exit that is not an exception. The method returns true
            // whatever the outcome.
            drivemgr.FinalizeProtection();
            return true;
        }
        /// <summary>
        /// This function show the dialog box for provide input to Delete password.
        /// </summary>
        private void ShowDialogBox(Object param)
        {
            // Reads error and strPassword when the thread starts, so each dialog shows the state
            // left by the previous pass.
            this.functionManager.DisplayComplexDialogBox("ProtectionDeletePasswordId", new object[] { this.error, this.strPassword, param });
        }


    }
}
