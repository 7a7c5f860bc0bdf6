using System;
using System.Linq;
using ArchitectureLayer.Application;
using ArchitectureLayer.Services;
using ATV71Dtm.Drive.DeviceServices.Common.Tools;
using ATV71Protection;
using DD.FM;
using DD.FM.Architecture;
using DD.SysDev.Device;

namespace Example
{
    /// <summary>
    /// Does the host's part: builds the kernel, the drive and the functions manager, then runs one job.
    /// </summary>
    public static class Program
    {
        private const string _Usage = "usage: Example --drive FILE (check upload|check download|delete-password|create-password|transfer-rights [has-password])";

        public static int Main(string[] args)
        {
            if (args.Length < 3 || args[0] != "--drive")
            {
                Console.Error.WriteLine(_Usage);
                return 2;
            }
            DeviceBrick drive;
            Kernel kernel = CreateHost(args[1], out drive);
            string result = RunJob(kernel, drive, args.Skip(2).ToArray());
            Console.WriteLine(result ?? _Usage);
            return result == null ? 2 : 0;
        }

        /// <summary>
        /// The kernel, the drive whose settings are in the file, and the functions manager at its
        /// path with the plug-in's three dialogs registered under their identifiers
        /// </summary>
        public static Kernel CreateHost(string driveFile, out DeviceBrick drive)
        {
            Kernel kernel = new Kernel("ATV71");
            drive = new DeviceBrick(kernel, driveFile);
            FunctionsManagerBrick functionsManager = new FunctionsManagerBrick();
            functionsManager.RegisterDialogBox(ProtectionCreatePasswordDlg.cProtectionCreatePasswordDlg, typeof(ProtectionCreatePasswordDlg));
            functionsManager.RegisterDialogBox("ProtectionDeletePasswordId", typeof(ProtectionDeletePasswordDlg));
            functionsManager.RegisterDialogBox(ProtectionSetTransferRightsDlg._SetTransferRightsPanelId, typeof(ProtectionSetTransferRightsDlg));
            kernel.ElementsProvider.AddElement(kernel.DomainId + "#FunctionModule#FunctionModule.DD.UserFunctions", functionsManager);
            return kernel;
        }

        /// <summary>
        /// Runs one job and returns what came back as text, or null for an unknown job
        /// </summary>
        public static string RunJob(Kernel kernel, DeviceBrick drive, params string[] job)
        {
            string option = job.Length > 1 ? job[1] : "";
            switch (job[0])
            {
                case "check":
                    // The service is internal to the plug-in: the host creates it by its class name
                    Type serviceType = typeof(ProtectionDeletePassword).Assembly.GetType("ATV71Protection.ProtectionCheckTransferRights");
                    SynchronousService service = (SynchronousService)Activator.CreateInstance(serviceType, drive);
                    int operation = option == "upload" ? 0 : option == "download" ? 1 : -1;
                    return service.Execute(operation)[0].ToString();
                case "delete-password":
                    kernel.ElementsProvider.AddElement(ProtectionDeletePassword._DeletePasswordFunctionPath, new ProtectionDeletePassword(drive));
                    return kernel.ElementsProvider.GetElement<FunctionService>(ProtectionDeletePassword._DeletePasswordFunctionPath).Execute().ToString();
                case "create-password":
                    FunctionsManagerBrick functionsManager = FunctionsManagerTools._GetFunctionsManagerBrick(kernel);
                    object[] result = functionsManager.DisplayComplexDialogBox(ProtectionCreatePasswordDlg.cProtectionCreatePasswordDlg, new object[] { null, null });
                    return string.Join(", ", result.Select(item => item ?? "null"));
                case "transfer-rights":
                    ProtectionTransferRights rights = ProtectionSetTransferRightsDlg._ShowModal(kernel, null, option == "has-password");
                    return string.Format("uploadNeedPassword={0} downloadNeedPassword={1} downloadNeedUnlocked={2} modalResult={3}",
                        rights.uploadNeedPassword, rights.downloadNeedPassword, rights.downloadNeedUnlocked, rights.modalResult);
                default:
                    return null;
            }
        }
    }
}
