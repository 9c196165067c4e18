// Stand-in for the host API: the plug-in IO function library (the host program can't be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.HostCoreServer.HwResourceManagement;
using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem;
using torneTec.HostCoreServer.SignalChainGenerator;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.PluginIOFunctionLibrary
{
    /// <summary>
    /// Marks the class of a plug-in assembly that the host creates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FuncLibPluginAttribute : Attribute
    {
        public FuncLibPluginAttribute(string kind, string category, string[] typeNames, string[] systemIds, string version)
        {
            SystemIds = systemIds;
        }

        public string[] SystemIds { get; private set; }
    }

    public static class AssemblyLoader
    {
        public static T GetAttributeForObject<T>(object obj) where T : Attribute
        {
            return obj.GetType().GetCustomAttribute<T>();
        }

        /// <summary>
        /// Host side: the class that carries FuncLibPlugin in a plug-in assembly.
        /// </summary>
        public static Type FindPluginType(Assembly assembly)
        {
            return assembly.GetTypes().Single(type => type.GetCustomAttribute<FuncLibPluginAttribute>() != null);
        }
    }

    public class PluginBlockTypeInfo
    {
        public string pluginVersion;
        public string system;
        public string typeName;
    }

    public interface IConfigurationDetails
    {
        string Description { get; }

        string LayoutFileName { get; }

        IPluginFunctionBlockType Parent { get; set; }

        string ParentFolderFileName { get; }

        ICollection<string> ResourceFileNames { get; }
    }

    public interface IHardwareRelatedInterface
    {
        PluginBlockTypeInfo TypeId { get; }

        string TypeName { get; }

        PhysicalLayer SupportedPhysicalLayers { get; }

        IElectricalInterfaceType EInterfaceType { get; }
    }

    public interface IFunctionBlockTypePlugin : IConfigurationDetails, IHardwareRelatedInterface
    {
        void AddBlockStructure(IPluginFunctionBlock block);

        void ConnectBlockToExtensions(IPluginFunctionBlock block);
    }

    public interface IFunctionBlockExtension
    {
        void OnConfigurationStatusChanged(ConfigurationStatus status);
    }

    public interface IPluginFunctionBlockType
    {
        PluginBlockTypeInfo Id { get; }

        FunctionLibraryRoot FuncLibRoot { get; }
    }

    public interface IPluginBlockStructureElement
    {
        string Name { get; }

        DataNode RootNode { get; }

        object GetSubElement(string name);
    }

    public interface IPluginFunctionBlock : IPluginBlockStructureElement
    {
        IPluginFunctionBlockType Parent { get; }

        string TranslatedName { get; }

        IFunctionBlockExtension Extension { get; set; }

        IPluginFunctionBlock ProxyManager { get; }

        HardwareRequirements HwRequirements { get; }

        ResourceMapping ResourceManager { get; }

        IEnumerable<IPluginSignalPort> SignalPorts { get; }

        void AddOrSetConfigParameter(string name, object value);

        DataValue GetConfigParameter(string path);

        object GetConfigParameterValue(string path);

        void SetEquivalentCircuitInfo(string[] circuits);

        IPluginFunction AddNewFunction(string name, int id);

        IPluginFunction AddToProxyNewFunction(string name, int id);

        void DeleteFromProxyFunction(string name);

        object GetFunctionPort(string id);

        void UpdateWorkingStructure();

        void SetResourceTableIndices(Dictionary<ChannelRole, int> indices);

        void ClearResourceTableIndices();

        CodeGenStrategy CheckHwResourcesForCodeGen();

        bool HasValidIOTriggering(bool recursive);

        void RegisterAsTARelevant();
    }

    public interface IPluginFunction
    {
        IPluginFunctionSignal AddNewFunctionSignal(string name, SignalFlowDirection direction, string dataType, object initialValue, object terminationValue,
                                                   object absoluteMin, object absoluteMax, string unit, int sortingValue);

        void AddToProxyNewFunctionEvent(IPluginFunctionBlock proxyManager, string name, int sortingValue);

        object GetFunctionPort(string name);

        IEnumerable<string> FunctionModulesVariableNames { get; }
    }

    public interface IPluginFunctionSignal
    {
        string DataType { get; }

        int Width { get; }

        object InitialValue { get; }

        object AbsoluteMin { get; }

        object AbsoluteMax { get; }

        double Scale { get; }

        double Offset { get; }

        void ManagePortConfigurationParams();

        string GetId();

        bool IsLinked();

        IList<string> GetLinkedPortIDs(bool recursive);
    }

    public interface IPluginFunctionEventPort
    {
        string TaskName { get; }

        bool IsLinked();
    }

    public interface IPluginSignalPort
    {
        PortStatus PortState { get; }

        SignalPortType PortType { get; }

        bool IsConnectedWithSimulatedResources { get; set; }
    }

    public enum BinarySwitch
    {
        On,
        Off
    }

    public enum MeasurementPoint
    {
        Middle,
        End
    }

    public enum SignalFlowDirection
    {
        In,
        Out
    }

    public enum InitializationMode
    {
        Initial,
        Current
    }

    public enum CodeGenStrategy
    {
        Simulation,
        Hardware
    }

    public enum PortStatus
    {
        Valid,
        Invalid
    }

    public enum SignalPortType
    {
        Property
    }

    public enum RoundTreatment
    {
        RT_UP,
        RT_DOWN
    }

    public enum MessageId
    {
        Warning_Model_Function_RemoveSettingsOfPortsInFunctionParameterDialog,
        Warning_Model_Function_RemoveSettingsOfPortsInIoTechnologyDialog
    }

    public static class DataModelStrings
    {
        public const string ConfigParameters = "ConfigParameters";
        public const string Functions = "Functions";
        public const string InnerPorts = "InnerPorts";
        public const string PluginSection = "PluginSection";
        public const string TA_Configuration = "TA_Configuration";
        public const string Properties = "Properties";
        public const string ChannelType = "ChannelType";
        public const string InitializationMode = "InitializationMode";
        public const string TerminationOutputMode = "TerminationOutputMode";
        public const string UserRangeChecking = "UserRangeChecking";
        public const string FunctionBlockTag = "FunctionBlock";
    }

    public static class ChannelTypeNames
    {
        public const string DigIn = "DigIn";
        public const string MultiIn = "MultiIn";
        public const string AcDigIn = "AcDigIn";
    }

    public class MinMaxRange<T> : Range<T>, IValueRange where T : IComparable<T>
    {
        public MinMaxRange(T min, T max) : base(min, max)
        {
        }

        public bool Contains(object value)
        {
            return value is T t && t.CompareTo(Min) >= 0 && t.CompareTo(Max) <= 0;
        }
    }

    public class MinMaxDoubleRange : MinMaxRange<double>
    {
        public MinMaxDoubleRange(double min, double max) : base(min, max)
        {
        }
    }

    public class StringItemRange : IValueRange
    {
        public StringItemRange(IEnumerable<string> items)
        {
            Items = items.ToList();
        }

        public IList<string> Items { get; private set; }

        public bool Contains(object value)
        {
            return value is string item && Items.Contains(item);
        }

        public override string ToString()
        {
            return string.Join("|", Items);
        }
    }

    public static class EnumOperator
    {
        public static StringItemRange GetStringItemRange<T>() where T : struct, Enum
        {
            return new StringItemRange(Enum.GetNames(typeof(T)));
        }
    }

    public static class MathHelper
    {
        public static double RoundValue(double value, int digits, RoundTreatment treatment)
        {
            double factor = Math.Pow(10, digits);
            return (treatment == RoundTreatment.RT_UP ? Math.Ceiling(value * factor) : Math.Floor(value * factor)) / factor;
        }
    }

    public static class MessageHelper
    {
        public static ICoreMessageContainer GetMessage(MessageId id, params object[] args)
        {
            return new CoreMessageContainer(string.Format("{0}: {1}", id, string.Join(", ", args)));
        }
    }
}
