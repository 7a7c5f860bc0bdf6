// Stand-in of the host framework's device and function layers (device brick, functions manager,
// function service), not the real framework: only the members that the plug-in and the example
// call. The functions manager shows the plug-in's dialogs in a plain host window.
using System;
using System.Collections.Generic;
using ArchitectureLayer.Application;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.DialogBox;

namespace DD.SysDev.Architecture
{
    /// <summary>
    /// The host's element for one connected device
    /// </summary>
    public interface IDeviceBrick : IArchitectureElement
    {
    }
}

namespace DD.FM.Architecture
{
    /// <summary>
    /// A function that the host runs
    /// </summary>
    public abstract class FunctionService
    {
        /// <summary>
        /// The kernel of the function's owner
        /// </summary>
        protected IKernel kernel;

        protected FunctionService(string functionModelId, string serviceId, IArchitectureElement serviceOwner)
        {
            kernel = serviceOwner.Kernel;
        }

        /// <summary>
        /// The host's way to run the function
        /// </summary>
        public bool Execute()
        {
            return ExecuteFunction();
        }

        protected abstract bool ExecuteFunction();
    }
}

namespace DD.FM
{
    /// <summary>
    /// Shows the dialogs registered under their identifiers
    /// </summary>
    public class FunctionsManagerBrick
    {
        private readonly Dictionary<string, Type> dialogBoxTypes = new Dictionary<string, Type>();

        public void RegisterDialogBox(string dialogBoxId, Type dialogBoxType)
        {
            dialogBoxTypes[dialogBoxId] = dialogBoxType;
        }

        /// <summary>
        /// Shows a new dialog of the class registered under the identifier, modally on the
        /// calling thread, and returns its result: slot 0 set by the dialog, the user data behind
        /// </summary>
        public object[] DisplayComplexDialogBox(string dialogBoxId, object[] userData)
        {
            using (PSDialogBoxStandard dialogBox = (PSDialogBoxStandard)Activator.CreateInstance(dialogBoxTypes[dialogBoxId]))
            {
                object[] result = new object[userData.Length + 1];
                userData.CopyTo(result, 1);
                dialogBox.Result = result;
                dialogBox.BuildLayout(dialogBoxId);
                dialogBox.SetUserData(userData);
                dialogBox.ShowInHostWindow();
                dialogBox.DestroyLayout();
                return (object[])dialogBox.Result;
            }
        }
    }
}
