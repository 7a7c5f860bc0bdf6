// Stand-in of the host framework's architecture layer (kernel, element paths, services), not the
// real framework: only the members that the plug-in and the example call.
using System.Collections.Generic;

namespace ArchitectureLayer.Application
{
    /// <summary>
    /// The host's kernel: its domain and the elements it provides
    /// </summary>
    public interface IKernel
    {
        ElementsProvider ElementsProvider { get; }

        string DomainId { get; }
    }

    /// <summary>
    /// The kernel of the example host
    /// </summary>
    public class Kernel : IKernel
    {
        public Kernel(string domainId)
        {
            DomainId = domainId;
            ElementsProvider = new ElementsProvider();
        }

        public ElementsProvider ElementsProvider { get; private set; }

        public string DomainId { get; private set; }
    }

    /// <summary>
    /// Finds the host's elements by their path
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void AddElement(string path, object element)
        {
            elements[path] = element;
        }

        /// <summary>
        /// The element at the path, or null when there is none of that type
        /// </summary>
        public T GetElement<T>(string path) where T : class
        {
            object element;
            elements.TryGetValue(path, out element);
            return element as T;
        }
    }
}

namespace ArchitectureLayer.Architecture
{
    using ArchitectureLayer.Application;

    /// <summary>
    /// An element of the host, living in a kernel
    /// </summary>
    public interface IArchitectureElement
    {
        IKernel Kernel { get; }
    }

    /// <summary>
    /// Builds the paths of the host's elements
    /// </summary>
    public static class ElementPath
    {
        public static string _CreateNode(string nodeType, string nodeId)
        {
            return nodeType + ":" + nodeId;
        }

        public static string _CreatePathFromNodes(string[] nodes)
        {
            return string.Join("/", nodes);
        }
    }
}

namespace ArchitectureLayer.Services
{
    /// <summary>
    /// An element that owns services
    /// </summary>
    public interface IServiceOwner
    {
    }

    /// <summary>
    /// A service that the host runs and waits for
    /// </summary>
    public abstract class SynchronousService
    {
        protected SynchronousService(string serviceId, IServiceOwner serviceOwner)
        {
        }

        /// <summary>
        /// The host's way to run the service
        /// </summary>
        public object[] Execute(params object[] arguments)
        {
            return DoExecute(arguments);
        }

        protected abstract object[] DoExecute(params object[] arguments);
    }
}
