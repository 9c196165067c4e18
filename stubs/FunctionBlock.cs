// Stand-in for the host API: function block types, blocks, functions and ports (the host program can't be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.HostCoreServer.HwResourceManagement;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.PluginIOFunctionLibrary
{
    public class FunctionLibraryRoot
    {
        public FunctionLibraryRoot(string applicationId)
        {
            ApplicationID = applicationId;
        }

        public string ApplicationID { get; private set; }
    }

    /// <summary>
    /// Host side: the block type of a loaded plug-in, in the function library of one application.
    /// </summary>
    public class PluginFunctionBlockType : IPluginFunctionBlockType
    {
        public PluginFunctionBlockType(Assembly pluginAssembly, string applicationId)
        {
            Plugin = (IFunctionBlockTypePlugin)Activator.CreateInstance(AssemblyLoader.FindPluginType(pluginAssembly));
            Plugin.Parent = this;
            FuncLibRoot = new FunctionLibraryRoot(applicationId);
        }

        public IFunctionBlockTypePlugin Plugin { get; private set; }

        public PluginBlockTypeInfo Id
        {
            get { return Plugin.TypeId; }
        }

        public FunctionLibraryRoot FuncLibRoot { get; private set; }

        public FunctionBlock CreateBlock(string name)
        {
            var block = new FunctionBlock(this, name);
            Plugin.AddBlockStructure(block);
            Plugin.ConnectBlockToExtensions(block);
            return block;
        }

        /// <summary>
        /// The parameter paths that the plug-in's layout (embedded://assembly:resource) lists, in order.
        /// </summary>
        public IList<string> ReadLayout()
        {
            string[] location = Plugin.LayoutFileName.Substring("embedded://".Length).Split(':');
            using (var reader = new StreamReader(Assembly.Load(location[0]).GetManifestResourceStream(location[1])))
            {
                return reader.ReadToEnd().Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
            }
        }
    }

    public class FunctionBlock : IPluginFunctionBlock
    {
        private readonly List<Function> functions = new List<Function>();
        private readonly List<SignalPort> signalPorts = new List<SignalPort>();

        internal FunctionBlock(PluginFunctionBlockType parent, string name)
        {
            Parent = parent;
            Name = name;
            RootNode = new DataNode(null);
            RootNode.Tags[DataModelStrings.FunctionBlockTag] = this;
            HwRequirements = new HardwareRequirements();
            ResourceManager = new ResourceMapping();
            string[] channelTypes = parent.Plugin.EInterfaceType.SupportedChannelTypes;
            SetCommonParameter(DataModelStrings.ChannelType, channelTypes[0]).Range = new StringItemRange(channelTypes);
            SetCommonParameter(DataModelStrings.InitializationMode, InitializationMode.Initial.ToString());
            SetCommonParameter(DataModelStrings.TerminationOutputMode, "TerminationValue");
            SetCommonParameter(DataModelStrings.UserRangeChecking, BinarySwitch.Off.ToString());
        }

        public string Name { get; private set; }

        public string TranslatedName
        {
            get { return Name; }
        }

        public IPluginFunctionBlockType Parent { get; private set; }

        public DataNode RootNode { get; private set; }

        public IFunctionBlockExtension Extension { get; set; }

        /// <summary>
        /// The stand-in's block manages its proxy functions itself.
        /// </summary>
        public IPluginFunctionBlock ProxyManager
        {
            get { return this; }
        }

        public HardwareRequirements HwRequirements { get; private set; }

        public ResourceMapping ResourceManager { get; private set; }

        public IEnumerable<IPluginSignalPort> SignalPorts
        {
            get { return signalPorts; }
        }

        public IList<Function> Functions
        {
            get { return functions; }
        }

        public string[] EquivalentCircuits { get; private set; }

        public Dictionary<ChannelRole, int> ResourceTableIndices { get; private set; }

        public bool IsTARelevant { get; private set; }

        private DataValue SetCommonParameter(string name, object value)
        {
            return RootNode.SetValue(DataModelStrings.ConfigParameters + @"\" + name, value);
        }

        public void AddOrSetConfigParameter(string name, object value)
        {
            SetCommonParameter(DataModelStrings.PluginSection + @"\" + name, value is Enum ? value.ToString() : value);
        }

        public DataValue GetConfigParameter(string path)
        {
            return RootNode.GetValue(DataModelStrings.ConfigParameters + @"\" + path);
        }

        public object GetConfigParameterValue(string path)
        {
            return GetConfigParameter(path).Value;
        }

        public void SetEquivalentCircuitInfo(string[] circuits)
        {
            EquivalentCircuits = circuits;
        }

        public IPluginFunction AddNewFunction(string name, int id)
        {
            var function = new Function(this, name);
            functions.Add(function);
            return function;
        }

        public IPluginFunction AddToProxyNewFunction(string name, int id)
        {
            return AddNewFunction(name, id);
        }

        public void DeleteFromProxyFunction(string name)
        {
            functions.RemoveAll(function => function.Name == name);
            RootNode.Remove(DataModelStrings.Functions + @"\" + name);
        }

        public object GetSubElement(string name)
        {
            return functions.FirstOrDefault(function => function.Name == name);
        }

        public object GetFunctionPort(string id)
        {
            return functions.SelectMany(function => function.Ports).FirstOrDefault(port => port.GetId() == id);
        }

        public void UpdateWorkingStructure()
        {
            // the stand-in's working and consistent structures are one, so there is nothing to commit
        }

        public void SetResourceTableIndices(Dictionary<ChannelRole, int> indices)
        {
            ResourceTableIndices = indices;
        }

        public void ClearResourceTableIndices()
        {
            ResourceTableIndices = null;
        }

        public CodeGenStrategy CheckHwResourcesForCodeGen()
        {
            return HwRequirements.ConcreteRequirements.InternalTree.DeepAtoms.All(ResourceManager.IsMapped) ? CodeGenStrategy.Hardware : CodeGenStrategy.Simulation;
        }

        public bool HasValidIOTriggering(bool recursive)
        {
            return functions.Any(function => function.HasLinkedPort);
        }

        public void RegisterAsTARelevant()
        {
            IsTARelevant = true;
        }

        internal void AddSignalPort(SignalPort port)
        {
            signalPorts.Add(port);
        }

        /// <summary>
        /// Host side: maps hardware channel <paramref name="number"/> of the block's channel type to its requirement leaf.
        /// </summary>
        public void MapChannel(int number)
        {
            ResourceManager.Map(HwRequirements.ConcreteRequirements.InternalTree.DeepAtoms.First(), new Channel(number));
        }

        /// <summary>
        /// Host side: the block's configuration status changes.
        /// </summary>
        public void ChangeConfigurationStatus(ConfigurationStatus status)
        {
            Extension.OnConfigurationStatusChanged(status);
        }

        /// <summary>
        /// Host side: the block is deleted, and with it its extension.
        /// </summary>
        public void Delete()
        {
            ((IDisposable)Extension).Dispose();
            Extension = null;
        }
    }

    public class Function : IPluginFunction
    {
        private readonly FunctionBlock block;

        internal Function(FunctionBlock block, string name)
        {
            this.block = block;
            Name = name;
        }

        public string Name { get; private set; }

        public IList<FunctionPort> Ports { get; } = new List<FunctionPort>();

        internal FunctionBlock Block
        {
            get { return block; }
        }

        internal bool HasLinkedPort
        {
            get { return Ports.Any(port => port.IsLinked()); }
        }

        public IEnumerable<string> FunctionModulesVariableNames
        {
            get { return HasLinkedPort ? new[] { string.Format("fm_{0}_{1}", block.Name, Name) } : new string[0]; }
        }

        public IPluginFunctionSignal AddNewFunctionSignal(string name, SignalFlowDirection direction, string dataType, object initialValue, object terminationValue,
                                                          object absoluteMin, object absoluteMax, string unit, int sortingValue)
        {
            var signal = new FunctionSignal(this, name, dataType, unit, new[] { initialValue, terminationValue, absoluteMin, absoluteMax });
            Ports.Add(signal);
            return signal;
        }

        public void AddToProxyNewFunctionEvent(IPluginFunctionBlock proxyManager, string name, int sortingValue)
        {
            Ports.Add(new FunctionEventPort(this, name));
        }

        public object GetFunctionPort(string name)
        {
            return Ports.FirstOrDefault(port => port.Name == name);
        }
    }

    public abstract class FunctionPort
    {
        private readonly List<string> linkedPortIds = new List<string>();

        protected FunctionPort(Function function, string name)
        {
            Function = function;
            Name = name;
        }

        public Function Function { get; private set; }

        public string Name { get; private set; }

        public string GetId()
        {
            return string.Join(".", Function.Block.Parent.Id.typeName, Function.Block.Name, Function.Name, Name);
        }

        public bool IsLinked()
        {
            return linkedPortIds.Count > 0;
        }

        public IList<string> GetLinkedPortIDs(bool recursive)
        {
            return linkedPortIds;
        }

        /// <summary>
        /// Host side: links the port to a model port.
        /// </summary>
        public void LinkTo(string modelPortId)
        {
            linkedPortIds.Add(modelPortId);
        }
    }

    public class FunctionEventPort : FunctionPort, IPluginFunctionEventPort
    {
        internal FunctionEventPort(Function function, string name) : base(function, name)
        {
        }

        public string TaskName { get; private set; }

        /// <summary>
        /// Host side: links the event port to a model port that triggers the task.
        /// </summary>
        public void LinkTo(string modelPortId, string taskName)
        {
            LinkTo(modelPortId);
            TaskName = taskName;
        }
    }

    /// <summary>
    /// A function signal; its values live in the block's tree below Functions\function\InnerPorts\signal.
    /// </summary>
    public class FunctionSignal : FunctionPort, IPluginFunctionSignal
    {
        private static readonly Dictionary<string, Type> DataTypes = new Dictionary<string, Type>
        {
            { "UInt32", typeof(uint) }, { "dsfloat", typeof(double) }, { "Int8", typeof(sbyte) }
        };

        private readonly string unit;
        private readonly object[] values;

        internal FunctionSignal(Function function, string name, string dataType, string unit, object[] values) : base(function, name)
        {
            DataType = dataType;
            this.unit = unit;
            this.values = values;
        }

        public string DataType { get; private set; }

        public double Scale
        {
            get { return 1.0; }
        }

        public double Offset
        {
            get { return 0.0; }
        }

        public int Width
        {
            get { return (int)GetValue(@"PortReadOnlyParameters\Width").Value; }
        }

        public object InitialValue
        {
            get { return GetValue(@"ConfigParameters\InitialValue").Value; }
        }

        public object AbsoluteMin
        {
            get { return GetValue(@"ConfigParameters\AbsoluteMin").Value; }
        }

        public object AbsoluteMax
        {
            get { return GetValue(@"ConfigParameters\AbsoluteMax").Value; }
        }

        private string BasePath
        {
            get { return string.Join(@"\", DataModelStrings.Functions, Function.Name, DataModelStrings.InnerPorts, Name) + @"\"; }
        }

        private DataValue GetValue(string path)
        {
            return Function.Block.RootNode.GetValue(BasePath + path);
        }

        private object InDataType(object value)
        {
            var array = value as Array;
            return array != null ? array.Clone() : Convert.ChangeType(value, DataTypes[DataType]);
        }

        public void ManagePortConfigurationParams()
        {
            DataNode root = Function.Block.RootNode;
            string[] names = { "InitialValue", "TerminationValue", "AbsoluteMin", "AbsoluteMax" };
            for (int i = 0; i < names.Length; i++)
            {
                root.SetValue(BasePath + @"ConfigParameters\" + names[i], InDataType(values[i])).Unit = unit;
            }
            root.SetValue(BasePath + @"ConfigParameters\UserRange\UserMinimumValue", InDataType(values[2])).Unit = unit;
            root.SetValue(BasePath + @"ConfigParameters\UserRange\UserMaximumValue", InDataType(values[3])).Unit = unit;
            root.SetValue(BasePath + @"ConfigParameters\" + DataModelStrings.TA_Configuration + @"\ReplaceValue", InDataType(values[0])).Unit = unit;
            var array = values[0] as Array;
            root.SetValue(BasePath + @"PortReadOnlyParameters\Width", array != null ? array.Length : 1).ReadOnly = true;
        }
    }

    public class SignalPort : IPluginSignalPort
    {
        internal SignalPort(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public PortStatus PortState
        {
            get { return PortStatus.Valid; }
        }

        public SignalPortType PortType
        {
            get { return SignalPortType.Property; }
        }

        public bool IsConnectedWithSimulatedResources { get; set; }
    }
}
