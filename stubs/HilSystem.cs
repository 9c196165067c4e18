// Stand-in for the host API: the HIL system's hardware library and electrical interfaces (the host program can't be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.HostCoreServer.HwResourceManagement;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;

namespace torneTec.HostCoreServer.IOFunctionLibrary.HilSystem
{
    [Flags]
    public enum PhysicalLayer
    {
        Voltage = 1,
        Current = 2
    }

    public interface IResourceTypeManager
    {
    }

    public interface IElectricalInterfaceType
    {
        IResourceTypeManager ResourceTypeManager { get; }

        PhysicalLayer SupportedPhysicalLayers { get; }

        ICollection<SignalFlowDirection> SupportedPhysicalSignalDirection { get; }

        string[] SupportedChannelTypes { get; }
    }

    public static class PropertyKeys
    {
        public const string ChannelAddress = "ChannelAddress";
        public const string DigIn_UMin = "DigIn_UMin";
        public const string DigIn_UMax = "DigIn_UMax";
        public const string BoardProperties_ProtectionCurrent = "BoardProperties_ProtectionCurrent";
        public const string SentIn_TickPeriodDefault = "SentIn_TickPeriodDefault";
        public const string SentIn_TickPeriodNominalMin = "SentIn_TickPeriodNominalMin";
        public const string SentIn_TickPeriodNominalMax = "SentIn_TickPeriodNominalMax";
        public const string SentIn_TickPeriodMin = "SentIn_TickPeriodMin";
        public const string SentIn_TickPeriodMax = "SentIn_TickPeriodMax";
        public const string SentIn_TickPeriodToleranceDefault = "SentIn_TickPeriodToleranceDefault";
        public const string SentIn_TickPeriodToleranceMin = "SentIn_TickPeriodToleranceMin";
        public const string SentIn_TickPeriodToleranceMax = "SentIn_TickPeriodToleranceMax";
        public const string SentIn_NibblesPerMessageDefault = "SentIn_NibblesPerMessageDefault";
        public const string SentIn_NibblesPerMessageMin = "SentIn_NibblesPerMessageMin";
        public const string SentIn_NibblesPerMessageMax = "SentIn_NibblesPerMessageMax";
        public const string SentIn_LowTickDefault = "SentIn_LowTickDefault";
        public const string SentIn_LowTicksMin = "SentIn_LowTicksMin";
        public const string SentIn_LowTicksMax = "SentIn_LowTicksMax";
        public const string SentIn_HighTicksSyncDefault = "SentIn_HighTicksSyncDefault";
        public const string SentIn_HighTicksSyncMin = "SentIn_HighTicksSyncMin";
        public const string SentIn_HighTicksSyncMax = "SentIn_HighTicksSyncMax";
        public const string SentIn_HighTicksZeroNibbleDefault = "SentIn_HighTicksZeroNibbleDefault";
        public const string SentIn_HighTicksZeroNibbleMin = "SentIn_HighTicksZeroNibbleMin";
        public const string SentIn_HighTicksZeroNibbleMax = "SentIn_HighTicksZeroNibbleMax";
        public const string SentIn_NibbleValueDefault = "SentIn_NibbleValueDefault";
        public const string SentIn_NibbleValueMin = "SentIn_NibbleValueMin";
        public const string SentIn_NibbleValueMax = "SentIn_NibbleValueMax";
    }

    /// <summary>
    /// The hardware library: the channel types and their properties, SENT figures after SAE J2716.
    /// </summary>
    public static class HwLibAccess
    {
        private static readonly Dictionary<string, object> SentProperties = new Dictionary<string, object>
        {
            { PropertyKeys.SentIn_TickPeriodDefault, 3e-6 },
            { PropertyKeys.SentIn_TickPeriodNominalMin, 3e-6 },
            { PropertyKeys.SentIn_TickPeriodNominalMax, 90e-6 },
            { PropertyKeys.SentIn_TickPeriodMin, 2.4e-6 },
            { PropertyKeys.SentIn_TickPeriodMax, 108e-6 },
            { PropertyKeys.SentIn_TickPeriodToleranceDefault, 20.0 },
            { PropertyKeys.SentIn_TickPeriodToleranceMin, 0.0 },
            { PropertyKeys.SentIn_TickPeriodToleranceMax, 25.0 },
            { PropertyKeys.SentIn_NibblesPerMessageDefault, 6 },
            { PropertyKeys.SentIn_NibblesPerMessageMin, 1 },
            { PropertyKeys.SentIn_NibblesPerMessageMax, 8 },
            { PropertyKeys.SentIn_LowTickDefault, 5 },
            { PropertyKeys.SentIn_LowTicksMin, 4 },
            { PropertyKeys.SentIn_LowTicksMax, 10 },
            { PropertyKeys.SentIn_HighTicksSyncDefault, 51 },
            { PropertyKeys.SentIn_HighTicksSyncMin, 40 },
            { PropertyKeys.SentIn_HighTicksSyncMax, 60 },
            { PropertyKeys.SentIn_HighTicksZeroNibbleDefault, 7 },
            { PropertyKeys.SentIn_HighTicksZeroNibbleMin, 5 },
            { PropertyKeys.SentIn_HighTicksZeroNibbleMax, 10 },
            { PropertyKeys.SentIn_NibbleValueDefault, 0 },
            { PropertyKeys.SentIn_NibbleValueMin, 0 },
            { PropertyKeys.SentIn_NibbleValueMax, 15 }
        };

        // threshold voltage range (V) and protection current (A) of each channel type
        private static readonly Dictionary<string, double[]> Electrical = new Dictionary<string, double[]>
        {
            { ChannelTypeNames.DigIn, new[] { 0.5, 24.0, 0.1 } },
            { ChannelTypeNames.MultiIn, new[] { 0.0, 60.0, 2.0 } },
            { ChannelTypeNames.AcDigIn, new[] { 1.0, 40.0, 0.5 } }
        };

        public static ChannelType GetChannelType(string name)
        {
            double[] electrical;
            if (!Electrical.TryGetValue(name, out electrical))
            {
                throw new ArgumentException("The hardware library has no channel type " + name, "name");
            }
            var properties = new Dictionary<string, object>(SentProperties)
            {
                { PropertyKeys.DigIn_UMin, electrical[0] },
                { PropertyKeys.DigIn_UMax, electrical[1] },
                { PropertyKeys.BoardProperties_ProtectionCurrent, electrical[2] }
            };
            return new ChannelType(properties);
        }
    }
}

namespace torneTec.HostCoreServer.IOFunctionLibrary.HilSystem.DigitalInput
{
    public class DigitalInputType : IElectricalInterfaceType
    {
        public PhysicalLayer SupportedPhysicalLayers { get; set; }

        public string[] SupportedChannelTypes { get; set; }

        public ICollection<SignalFlowDirection> SupportedPhysicalSignalDirection
        {
            get { return new[] { SignalFlowDirection.In }; }
        }

        /// <summary>
        /// The stand-in's hardware library has no resource type manager.
        /// </summary>
        public IResourceTypeManager ResourceTypeManager
        {
            get { return null; }
        }

        public DigitalInputInterface CreateInstance(IPluginFunctionBlock block)
        {
            return new DigitalInputInterface((FunctionBlock)block);
        }
    }

    /// <summary>
    /// The digital input of one block; what it knows lives in the block.
    /// </summary>
    public class DigitalInputInterface
    {
        private const string ImaxParameter = "Imax";
        private readonly FunctionBlock block;

        internal DigitalInputInterface(FunctionBlock block)
        {
            this.block = block;
        }

        public string ChannelType
        {
            get { return (string)block.GetConfigParameterValue(DataModelStrings.ChannelType); }
        }

        public Func<ResourceRequirement, string, ResourceRequirement> AbstractRequirementModifier { get; set; }

        public bool IsProxy { get; set; }

        public void InitLogicalSignals(string name)
        {
            block.AddSignalPort(new SignalPort(name));
            block.AddOrSetConfigParameter(ImaxParameter, HwLibAccess.GetChannelType(ChannelType).GetPropertyValue(PropertyKeys.BoardProperties_ProtectionCurrent));
        }

        public void UpdateHardwareResourceRequirements()
        {
            var requirements = new RequirementSet();
            foreach (SignalPort port in block.SignalPorts)
            {
                requirements.Add(AbstractRequirementModifier(new ResourceRequirement(), port.Name), ChannelRole.Default);
            }
            block.HwRequirements.ConcreteRequirements = requirements;
        }

        /// <summary>
        /// The stand-in host checks each user's change against the value's Range, so there is no check to attach.
        /// </summary>
        public void AttachChecks()
        {
        }

        public double GetRatedCurrent(string signalName)
        {
            return Convert.ToDouble(block.GetConfigParameterValue(DataModelStrings.PluginSection + @"\" + ImaxParameter));
        }
    }
}
