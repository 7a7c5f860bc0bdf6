using ArchitectureLayer.Application;
using DD.FM;

namespace ATV71Dtm.Drive.DeviceServices.Common.Tools
{
    /// <summary>
    /// Tools to reach the functions manager of the drive's domain
    /// </summary>
    public class FunctionsManagerTools
    {
        /// <summary>
        /// The functions manager of the kernel's domain, or null when there is none
        /// </summary>
        public static FunctionsManagerBrick _GetFunctionsManagerBrick(IKernel kernel)
        {
            return kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(string.Format("{0}#FunctionModule#FunctionModule.DD.UserFunctions", kernel.DomainId));
        }
    }
}
