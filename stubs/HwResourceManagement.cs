// Stand-in for the host API: hardware resource management (the host program can't be had here).
using System.Collections.Generic;
using System.Linq;
using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem;

namespace torneTec.HostCoreServer.HwResourceManagement
{
    public class ChannelType
    {
        private readonly IDictionary<string, object> properties;

        internal ChannelType(IDictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object GetPropertyValue(string key)
        {
            return properties[key];
        }
    }

    public enum ChannelRole
    {
        Default
    }

    /// <summary>
    /// A requirement for hardware resources: a leaf asks for one channel, a group for its children.
    /// </summary>
    public class ResourceRequirement
    {
        public IList<ResourceRequirement> Children { get; } = new List<ResourceRequirement>();

        public IEnumerable<ResourceRequirement> DeepAtoms
        {
            get { return Children.Count == 0 ? new[] { this } : Children.SelectMany(child => child.DeepAtoms); }
        }
    }

    public class RequirementSet
    {
        private readonly Dictionary<ResourceRequirement, ChannelRole> roles = new Dictionary<ResourceRequirement, ChannelRole>();

        public ResourceRequirement InternalTree { get; } = new ResourceRequirement();

        internal void Add(ResourceRequirement leaf, ChannelRole role)
        {
            InternalTree.Children.Add(leaf);
            roles.Add(leaf, role);
        }

        public ChannelRole GetChannelRole(ResourceRequirement leaf)
        {
            return roles[leaf];
        }
    }

    public class HardwareRequirements
    {
        public RequirementSet ConcreteRequirements { get; internal set; }
    }

    /// <summary>
    /// A hardware channel of the HIL system.
    /// </summary>
    public class Channel
    {
        private readonly int number;

        internal Channel(int number)
        {
            this.number = number;
        }

        public object GetPropertyValue(string key)
        {
            return key == PropertyKeys.ChannelAddress ? string.Format("1,{0},0", number) : null;
        }
    }

    /// <summary>
    /// The hardware channels mapped to a block's requirement leaves.
    /// </summary>
    public class ResourceMapping
    {
        private readonly Dictionary<ResourceRequirement, Channel> mapped = new Dictionary<ResourceRequirement, Channel>();

        internal void Map(ResourceRequirement leaf, Channel channel)
        {
            mapped[leaf] = channel;
        }

        internal bool IsMapped(ResourceRequirement leaf)
        {
            return mapped.ContainsKey(leaf);
        }

        public Channel GetMappedResource(ResourceRequirement leaf)
        {
            return mapped[leaf];
        }
    }
}
