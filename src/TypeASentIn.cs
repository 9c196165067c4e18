/*
 * Defines a hardware-in-the-loop function block type. The block reads a digital input and exposes
 * a tick period, a nibble vector, a message count, diagnostics and an optional event. The
 * constructor builds one shared type descriptor and electrical-interface template for all blocks.
 * AddBlockStructure must run first: it creates the configuration parameters, with defaults taken
 * from an Inventory built for the channel type, and adds the runnable function with its signals.
 * ConnectBlockToExtensions then attaches a BlockExtension, sets parameter ranges and units, and
 * subscribes three handlers. Those handlers resize the nibble arrays, add or remove the event
 * function, and refresh the channel-dependent ranges when the user edits the matching parameters.
 */
namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn {
    using System;
    using System.Linq;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using torneTec.HostCoreServer.DataModelActions;
    using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem;
    using torneTec.HostCoreServer.PluginIOFunctionLibrary;
    using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem.DigitalInput;

    /// <summary>
    /// The constructor reads this attribute back and uses its first system id for the type info, so
    /// the system array must hold at least one entry.
    /// </summary>
    [FuncLibPlugin("FunctionBlockType", "Plugin", new String[] { "TypeA_SentIn" }, new string[] { "SmartHil" }, "1.0")]
    [DebuggerDisplay("TypePlugin: {TypeId.typeName} {TypeId.pluginVersion}")]
    public class TypePlugin : IFunctionBlockTypePlugin {
        // Created once in the constructor and never replaced; TypeId, TypeName, Description,
        // LayoutFileName and ResourceFileNames all derive from it.
        private readonly PluginBlockTypeInfo typeId;
        // Shared template for every block of this type; each block gets its own interface through
        // CreateInstance, and the hardware properties near the end of the class delegate to this
        // template.
        private readonly DigitalInputType eInterfaceType;

        // common resource files TypeName + any other
        private readonly string commonResourceFileName = "TypeA_SentIn";

        // Builds the type info and the electrical-interface template; no block exists yet, so
        // nothing here depends on a channel type.
        public TypePlugin()
        {
            // The type name written below is a separate literal from the one in the attribute and
            // in commonResourceFileName, so all three must be changed together.
            var attribute = AssemblyLoader.GetAttributeForObject<FuncLibPluginAttribute>(this);
            typeId = new PluginBlockTypeInfo
            {
                pluginVersion = "1.0.0.0",
                system = attribute.SystemIds[0],
                typeName = "TypeA_SentIn"
            };
            // Physical layers are flags combined with a bitwise OR, so a block may use voltage or
            // current measurement; only the three listed channel types are offered.
            eInterfaceType = new DigitalInputType()
            {
                SupportedPhysicalLayers = PhysicalLayer.Voltage | PhysicalLayer.Current,
                SupportedChannelTypes = new string[] 
                    { 
                        ChannelTypeNames.DigIn, 
                        ChannelTypeNames.MultiIn, 
                        ChannelTypeNames.AcDigIn 
                    }
            };
        }

        #region Implementation of IFunctionBlockTypePlugin

        /// <summary>
        /// Add plugin block structure, i.e. configuration parameters to Repository, and functions to the Catalog.
        /// The plugin shall build the complete plugin block structure containing 
        /// * configuration parameters as well as 
        /// * function block structure (function, signals, ...)
        /// If needed the structure may be refreshed depending on
        /// * user selections
        /// * FileAccess
        /// * Plugin update
        /// </summary>
        /// <param name="block">Function block instance</param>
        public void AddBlockStructure(IPluginFunctionBlock block) {
            // Fails before any interface is created or any parameter is added, so a null block
            // leaves nothing half built.
            if (block == null)
            {
                throw new ArgumentNullException("block");
            }

            // The per-block interface supplies the channel type that decides every
            // channel-dependent default below; the interface is not kept here, and
            // ConnectBlockToExtensions creates another one.
            var eInterface = eInterfaceType.CreateInstance(block);
            // Set supported Signal Types
            // linker key needs to be filled in xml data file
            eInterface.InitLogicalSignals("Signal");
            
            // Defaults called with the inventory depend on the channel's hardware limits, while
            // EventGeneration, Threshold and MeasurementPoint on the next lines take fixed
            // defaults with no inventory.
            var inventory = new Inventory(eInterface.ChannelType);
            // set default values
            block.AddOrSetConfigParameter(DataModel.CP_NibblesPerMessage.Name, DataModel.CP_NibblesPerMessage.DefaultValue(inventory));
            block.AddOrSetConfigParameter(DataModel.CP_EventGeneration.Name, DataModel.CP_EventGeneration.DefaultValue);
            block.AddOrSetConfigParameter(DataModel.CP_Threshold.Name, DataModel.CP_Threshold.DefaultValue);
            block.AddOrSetConfigParameter(DataModel.CP_MeasurementPoint.Name, DataModel.CP_MeasurementPoint.DefaultValue);
            block.AddOrSetConfigParameter(DataModel.CP_LowPulseTicks.Name, DataModel.CP_LowPulseTicks.DefaultValue(inventory));
            block.AddOrSetConfigParameter(DataModel.CP_SynchronisationPulseHighTicks.Name, DataModel.CP_SynchronisationPulseHighTicks.DefaultValue(inventory));
            block.AddOrSetConfigParameter(DataModel.CP_ZeroNibbleHighTicks.Name, DataModel.CP_ZeroNibbleHighTicks.DefaultValue(inventory));
            block.AddOrSetConfigParameter(DataModel.CP_TickPeriodTolerance.Name, DataModel.CP_TickPeriodTolerance.DefaultValue(inventory));
            block.AddOrSetConfigParameter(DataModel.CP_NominalTickPeriod.Name, DataModel.CP_NominalTickPeriod.DefaultValue(inventory));

            // links of pins in SH-ds
            block.SetEquivalentCircuitInfo(
                                        new string[] 
                                            { 
                                                "DigIn_LS_Controlled_DigitalVoltageMeas", 
                                                "DigIn_HS_Controlled_DigitalVoltageMeas",
                                                "AcDigIn_LS_Controlled_DigitalCurrentMeas",
                                                "AcDigIn_HS_Controlled_DigitalCurrentMeas",
                                                "MultiIn_LS_Controlled_Current&VoltageMeas",
                                                "MultiIn_HS_Controlled_Current&VoltageMeas"
                                            });

            // Build runnable part of block
            IPluginFunction codeBlock = block.AddNewFunction(DataModel.F_SentIn.Name, 0); // id for branch
            // Initial, stop and absolute limits come from the inventory, so the tick-period
            // signal's bounds follow the channel type in effect when the structure is built;
            // ManagePortConfigurationParams is chained onto the signal just added.
            codeBlock.AddNewFunctionSignal(
                    DataModel.F_SentIn.FP_TickPeriod.Name,
                    DataModel.F_SentIn.FP_TickPeriod.SignalFlowDirection,
                    DataModel.F_SentIn.FP_TickPeriod.DataType,
                    DataModel.F_SentIn.FP_TickPeriod.Initial.Default(inventory),
                    DataModel.F_SentIn.FP_TickPeriod.Stop.Default(inventory),
                    DataModel.F_SentIn.FP_TickPeriod.AbsoluteMin.Default(inventory),
                    DataModel.F_SentIn.FP_TickPeriod.AbsoluteMax.Default(inventory),
                    DataModel.F_SentIn.FP_TickPeriod.Unit,
                    DataModel.F_SentIn.FP_TickPeriod.SortingValue).ManagePortConfigurationParams();

            // Builds the initial nibble array with one Initial default per nibble; for a default
            // count of 6 this gives six equal elements, matching the port width maintained later
            // by UpdateNibblesPerMessageDependencies.
            var nibbleVector = Enumerable.Repeat(
                DataModel.F_SentIn.FP_NibbleVector.Initial.Default(inventory),
                DataModel.CP_NibblesPerMessage.DefaultValue(inventory)).ToArray();
            // The stop value is a fresh int array of the same length, which C# fills with zeros,
            // so the initial and stop arrays start at the same width.
            codeBlock.AddNewFunctionSignal(
                    DataModel.F_SentIn.FP_NibbleVector.Name,
                    DataModel.F_SentIn.FP_NibbleVector.SignalFlowDirection,
                    DataModel.F_SentIn.FP_NibbleVector.DataType,
                    nibbleVector,
                    new int[DataModel.CP_NibblesPerMessage.DefaultValue(inventory)],
                    DataModel.F_SentIn.FP_NibbleVector.AbsoluteMin.Default(inventory),
                    DataModel.F_SentIn.FP_NibbleVector.AbsoluteMax.Default(inventory),
                    DataModel.F_SentIn.FP_NibbleVector.Unit,
                    DataModel.F_SentIn.FP_NibbleVector.SortingValue).ManagePortConfigurationParams();

            // Message count and diagnostics use fixed defaults (properties, not inventory calls),
            // so their bounds do not change with the channel type.
            codeBlock.AddNewFunctionSignal(
                    DataModel.F_SentIn.FP_MessageCount.Name,
                    DataModel.F_SentIn.FP_MessageCount.SignalFlowDirection,
                    DataModel.F_SentIn.FP_MessageCount.DataType,
                    DataModel.F_SentIn.FP_MessageCount.Initial.Default,
                    DataModel.F_SentIn.FP_MessageCount.Stop.Default,
                    DataModel.F_SentIn.FP_MessageCount.AbsoluteMin.Default,
                    DataModel.F_SentIn.FP_MessageCount.AbsoluteMax.Default,
                    DataModel.F_SentIn.FP_MessageCount.Unit,
                    DataModel.F_SentIn.FP_MessageCount.SortingValue).ManagePortConfigurationParams();

            codeBlock.AddNewFunctionSignal(
                    DataModel.F_SentIn.FP_Diagnostics.Name,
                    DataModel.F_SentIn.FP_Diagnostics.SignalFlowDirection,
                    DataModel.F_SentIn.FP_Diagnostics.DataType,
                    DataModel.F_SentIn.FP_Diagnostics.Initial.Default,
                    DataModel.F_SentIn.FP_Diagnostics.Stop.Default,
                    DataModel.F_SentIn.FP_Diagnostics.AbsoluteMin.Default,
                    DataModel.F_SentIn.FP_Diagnostics.AbsoluteMax.Default,
                    DataModel.F_SentIn.FP_Diagnostics.Unit, DataModel.F_SentIn.FP_Diagnostics.SortingValue).ManagePortConfigurationParams();

            // Event path, as EventGeneration defaults to On
            var sentInEvent = block.AddToProxyNewFunction(DataModel.F_SentInEvent.Name, 1);
            // Uses id 1, the same id that UpdateEventEnableDependencies uses when it re-adds the
            // event path; the two places must agree.
            sentInEvent.AddToProxyNewFunctionEvent(block.ProxyManager, DataModel.F_SentInEvent.FP_Event.Name, 1);
        }


        /// <summary>
        /// Connects block structure to actions, related to the block structure contents.
        /// </summary>
        /// <param name="block">Function block instance</param>
        public void ConnectBlockToExtensions(IPluginFunctionBlock block) {
            // Same guard as AddBlockStructure; it runs before the extension is assigned, so a null
            // block never gets a partial set of handlers.
            if(block == null)
            {
                throw new ArgumentNullException("block");
            }
            var eInterface = eInterfaceType.CreateInstance(block);
            // The extension keeps the interface so handlers can recover the channel type later;
            // UpdateNibblesPerMessageDependencies casts block.Extension to BlockExtension, so it
            // relies on this assignment having been made.
            var extension = new BlockExtension(block, eInterface);
            block.Extension = extension;

            // Ranges computed from this inventory reflect the channel type at connect time; later
            // only MaximumCurrent and Threshold are recomputed, by UpdateChannelTypeDependencies.
            var inventory = new Inventory(eInterface.ChannelType); 
            // The handler is static and finds the block from the sender, so one subscription per
            // block is enough and no instance state is captured.
            block.RootNode.GetValue(DataModelStrings.ConfigParameters + @"\" + DataModelStrings.ChannelType).ActionEvent += UpdateChannelTypeDependencies;

            var nibblesPerMessageParameter = block.GetConfigParameter(DataModel.CP_NibblesPerMessage.ConfigParameterPath);
            // Limits the nibble count for this channel before the change handler is attached, so
            // the handler receives only values inside this range.
            nibblesPerMessageParameter.Range = new MinMaxRange<int>(
                DataModel.CP_NibblesPerMessage.MinRange(inventory),
                DataModel.CP_NibblesPerMessage.MaxRange(inventory));
            // Keeps the nibble arrays and the port width in step with the count the user enters.
            nibblesPerMessageParameter.ActionEvent += UpdateNibblesPerMessageDependencies_ValueChanged;

            // Threshold and the three tick-count parameters that follow get both a range and a
            // unit from the data model, each scaled by the same inventory.
            var thresholdParameter = block.GetConfigParameter(DataModel.CP_Threshold.ConfigParameterPath);
            thresholdParameter.Range = new MinMaxDoubleRange(
                DataModel.CP_Threshold.MinRange(inventory),
                DataModel.CP_Threshold.MaxRange(inventory));
            thresholdParameter.Unit = DataModel.CP_Threshold.Unit;

            var lowPulseTicksParameter = block.GetConfigParameter(DataModel.CP_LowPulseTicks.ConfigParameterPath);
            lowPulseTicksParameter.Range = new MinMaxRange<int>(
                DataModel.CP_LowPulseTicks.MinRange(inventory),
                DataModel.CP_LowPulseTicks.MaxRange(inventory));
            lowPulseTicksParameter.Unit = DataModel.CP_LowPulseTicks.Unit;

            var synchronisationPulseHighTicksParameter = block.GetConfigParameter(DataModel.CP_SynchronisationPulseHighTicks.ConfigParameterPath);
            synchronisationPulseHighTicksParameter.Range = new MinMaxRange<int>(
                DataModel.CP_SynchronisationPulseHighTicks.MinRange(inventory),
                DataModel.CP_SynchronisationPulseHighTicks.MaxRange(inventory));
            synchronisationPulseHighTicksParameter.Unit = DataModel.CP_SynchronisationPulseHighTicks.Unit;

            var zeroNibbleHighTicksParameter = block.GetConfigParameter(DataModel.CP_ZeroNibbleHighTicks.ConfigParameterPath);
            zeroNibbleHighTicksParameter.Range = new MinMaxRange<int>(
                DataModel.CP_ZeroNibbleHighTicks.MinRange(inventory),
                DataModel.CP_ZeroNibbleHighTicks.MaxRange(inventory));
            zeroNibbleHighTicksParameter.Unit = DataModel.CP_ZeroNibbleHighTicks.Unit;

            var tickPeriodToleranceParameter = block.GetConfigParameter(DataModel.CP_TickPeriodTolerance.ConfigParameterPath);
            tickPeriodToleranceParameter.Range = new MinMaxDoubleRange(
                DataModel.CP_TickPeriodTolerance.MinRange(inventory),
                DataModel.CP_TickPeriodTolerance.MaxRange(inventory));
            tickPeriodToleranceParameter.Unit = DataModel.CP_TickPeriodTolerance.Unit;

            var nominalTickPeriodParameter = block.GetConfigParameter(DataModel.CP_NominalTickPeriod.ConfigParameterPath);
            nominalTickPeriodParameter.Range = new MinMaxDoubleRange(
                DataModel.CP_NominalTickPeriod.MinRange(inventory),
                DataModel.CP_NominalTickPeriod.MaxRange(inventory));
            nominalTickPeriodParameter.Unit = DataModel.CP_NominalTickPeriod.Unit;

            // The range is the string names of BinarySwitch, which is why the event handler
            // compares the new value as text against BinarySwitch.On.
            var configParameter = block.GetConfigParameter(DataModel.CP_EventGeneration.ConfigParameterPath);
            configParameter.Range = EnumOperator.GetStringItemRange<BinarySwitch>();
            configParameter.ActionEvent += UpdateEventEnableDependencies_ValueChanged;
            // Read-only parameters, defaults needs to be evaluated anyhow
            configParameter = block.GetConfigParameter(DataModelStrings.TerminationOutputMode);
            configParameter.Enabled = false;
            configParameter = block.GetConfigParameter(DataModelStrings.InitializationMode);
            configParameter.Enabled = false;
            configParameter = block.GetConfigParameter(DataModelStrings.UserRangeChecking);
            configParameter.Enabled = false;

            // calculate Voltage and Current Limits based on Channel
            var maximumCurrentParameter = block.RootNode.GetValue(DataModel.CP_MaximumCurrent.Path);
            // Same current-limit calculation as in UpdateChannelTypeDependencies; keep both in
            // step so connect time and later channel changes give the same range.
            maximumCurrentParameter.Range = new MinMaxDoubleRange(inventory.CurrentMin, inventory.CurrentMax);

            // Stop values and user min/max limits of all four signals are set not enabled, so only
            // their initial values and absolute limits are exposed.
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_Diagnostics.Stop.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_Diagnostics.UserMin.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_Diagnostics.UserMax.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_MessageCount.Stop.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_MessageCount.UserMin.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_MessageCount.UserMax.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_NibbleVector.Stop.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_NibbleVector.UserMin.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_NibbleVector.UserMax.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_TickPeriod.Stop.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_TickPeriod.UserMin.Path, false);
            DataModelHelper.SetValueEnabled(configParameter, DataModel.F_SentIn.FP_TickPeriod.UserMax.Path, false);

        }

        /// <summary>
        /// Updates the dependent nibble vectors (such as UserMin etc) after the NibblesPerMessage parameter value has been changed.
        /// </summary>
        [Action(ActionTarget.Level0)]
        private void UpdateNibblesPerMessageDependencies_ValueChanged(object sender, ActionEventArgs e)
        {
            // Events raised by something other than a working value are ignored.
            IWorkingValue workingValue = sender as IWorkingValue;
            if (workingValue == null)
                return;

            CheckContext context = DataModelHelper.GetCheckContext(workingValue);
            // Reacts only to edits in the application context, so changes the plugin makes to the
            // model itself do not trigger a second resize.
            if (context != CheckContext.Application)
                return; // Do nothing on plugin interaction

            // The block is found through the tag stored on the consistent root node, not through
            // the sender.
            IWorkingNode rootWorkingNode = workingValue.Root as IWorkingNode;
            IConsistentNode consistentRootNode = rootWorkingNode.ConsistentElement as IConsistentNode;
            IPluginFunctionBlock block = consistentRootNode.Tags[DataModelStrings.FunctionBlockTag] as IPluginFunctionBlock;

            // The new nibble count is unboxed straight to int; the range set in
            // ConnectBlockToExtensions bounds it.
            int width = (int)workingValue.Value;

            // Update PortReadOnly parameter "Width"
            IWorkingValue width_prop = rootWorkingNode.GetValue(String.Format(@"Functions\{0}\InnerPorts\{1}\PortReadOnlyParameters\Width", (string)DataModel.F_SentIn.Name, (string)DataModel.F_SentIn.FP_NibbleVector.Name));
            // Width is normally read-only, so the flag is lifted only for this single write and
            // then restored.
            width_prop.ReadOnly = false;
            width_prop.Value = width;
            width_prop.ReadOnly = true;

            // Rebuilds the inventory from the extension's interface so the fill values for new
            // elements match the block's channel type.
            var electricalInterface = ((BlockExtension)block.Extension).EInterface;
            var inventory = new Inventory(electricalInterface.ChannelType);

            // Update all nibble length dependencies in function block (width = number of elements)
            Helpers.ResizeArrayWidth<int>(rootWorkingNode.GetValue(DataModel.F_SentIn.FP_NibbleVector.Initial.Path), width, DataModel.F_SentIn.FP_NibbleVector.Initial.Default(inventory));
            Helpers.ResizeArrayWidth<int>(rootWorkingNode.GetValue(DataModel.F_SentIn.FP_NibbleVector.Replace.Path), width, DataModel.F_SentIn.FP_NibbleVector.Initial.Default(inventory));
            Helpers.ResizeArrayWidth<int>(rootWorkingNode.GetValue(DataModel.F_SentIn.FP_NibbleVector.Stop.Path), width, DataModel.F_SentIn.FP_NibbleVector.Stop.Default(inventory));

            // Pushes the resized arrays and the new width into the working structure after all
            // edits, so they appear together.
            DataModelHelper.UpdateWorkingStructure(workingValue);
        }

        /// <summary>
        /// Performs modifications on the block that depend on whether the EventEnabled parameter value has changed.
        /// </summary>
        [Action(ActionTarget.Level0)]
        private void UpdateEventEnableDependencies_ValueChanged(object sender, ActionEventArgs e)
        {
            // Same sender filter and context check as the nibble handler; plugin-side edits are
            // skipped.
            IWorkingValue workingValue = sender as IWorkingValue;
            if (workingValue == null)
                return;

            CheckContext context = DataModelHelper.GetCheckContext(workingValue);
            if (context != CheckContext.Application)
                return; // Do nothing on plugin interaction

            IWorkingNode rootWorkingNode = workingValue.Root as IWorkingNode;
            IConsistentNode consistentRootNode = rootWorkingNode.ConsistentElement as IConsistentNode;
            IPluginFunctionBlock block = consistentRootNode.Tags[DataModelStrings.FunctionBlockTag] as IPluginFunctionBlock;

            // The value is compared as a string because the parameter's range holds enum names,
            // not enum values.
            string eventEnableValue = workingValue.Value.ToString();

            // On re-creates the event function with the same name and id 1 as in
            // AddBlockStructure; any other value takes the delete branch.
            if (eventEnableValue == BinarySwitch.On.ToString())
            {
                // Activate event path
                var sentInEvent = block.AddToProxyNewFunction(DataModel.F_SentInEvent.Name, 1);
                sentInEvent.AddToProxyNewFunctionEvent(block.ProxyManager, DataModel.F_SentInEvent.FP_Event.Name, 1);
            }
            else
            {
                // Deactivate event path
                block.DeleteFromProxyFunction(DataModel.F_SentInEvent.Name);
            }

            // Refreshes the working structure so the added or removed event path becomes visible.
            DataModelHelper.UpdateWorkingStructure(workingValue);
        }

        /// <summary>
        /// Performs all modifications that depend on the channel type.
        /// </summary>
        [Action(ActionTarget.Level2)] // Check all constraints of parameter before updating
        internal static void UpdateChannelTypeDependencies(object sender, ActionEventArgs e) {
            IWorkingValue workingValue = sender as IWorkingValue;
            if(workingValue == null) {
                return;
            }

            // Only Level2 check-passed arguments carry NewValue, so an event that has not passed
            // the Level2 checks returns before anything changes.
            Level2CheckPassedActionEventArgs passedArgs = e as Level2CheckPassedActionEventArgs;
            
            if (passedArgs == null)
                return;

            // Unlike the instance handlers, the block is found through the working value itself,
            // which lets this method stay static.
            IPluginFunctionBlock block = workingValue.GetFunctionBlock();
            
            IWorkingNode root = workingValue.Root as IWorkingNode;
            if (root == null) {
                return;
            }

            // Builds the inventory from the incoming channel type in NewValue rather than from the
            // parameter's current value, so the ranges match the channel being switched to.
            var inventory = new Inventory(passedArgs.NewValue.ToString());
            // Update digital in
            var currentParameter = root.GetValue(DataModel.CP_MaximumCurrent.Path);
            // Same calculation as in ConnectBlockToExtensions, now using the new channel's current
            // limits.
            currentParameter.Range = new MinMaxDoubleRange(inventory.CurrentMin, inventory.CurrentMax);
            var thresholdParameter = root.GetValue(DataModel.CP_Threshold.Path);
            // Threshold is the only other range refreshed here; ranges for nibbles, tick counts
            // and tick periods keep their connect-time limits.
            thresholdParameter.Range = new MinMaxDoubleRange(DataModel.CP_Threshold.MinRange(inventory), DataModel.CP_Threshold.MaxRange(inventory));

            // Applied after both ranges are set so the structure refresh sees them together.
            block.UpdateWorkingStructure();
        }
        #endregion

        #region Implementation of IConfigurationDetails

        public string Description {
            get {
                // Produces the type name followed by a fixed suffix, such as "TypeA_SentIn
                // description...".
                return string.Format("{0} description...", TypeId.typeName);
            }
        }

        public string LayoutFileName {
            get {
                // Points to an embedded resource: with TypeName "TypeA_SentIn" the path ends in
                // "Properties.TypeA_SentIn.layout", prefixed by the running assembly's name.
                return string.Format(
                    "embedded://{0}:torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn.Properties.{1}.layout",
                    Assembly.GetExecutingAssembly().GetName().Name,
                    TypeName);
            }
        }

        // Settable by the host; nothing in this class reads or writes it.
        public IPluginFunctionBlockType Parent { get; set; }

        public string ParentFolderFileName {
            get {
                // Returns a fixed file name that does not depend on the type name.
                return "TypeASerialFTF.xml";
            }
        }

        // Has no body, so refreshing requirements leaves the block unchanged.
        public void RefreshAbstractRequirements(IPluginFunctionBlock block) 
        {
        }

        // Returns a new list on each call, containing TypeName followed by commonResourceFileName.
        public ICollection<string> ResourceFileNames {
            get {
                // Resource file TypeName and any other from list
                return new List<String>() { TypeName, commonResourceFileName };
            }
        }

        #endregion

        #region Implementation of IHardwareRelatedInterface

        public IResourceTypeManager ResourceTypeManager {
            get {
                // This and the next two properties read from the shared electrical-interface
                // template, not from a block's own interface.
                return EInterfaceType.ResourceTypeManager;
            }
        }

        public PhysicalLayer SupportedPhysicalLayers {
            get {
                return EInterfaceType.SupportedPhysicalLayers;
            }
        }

        public ICollection<SignalFlowDirection> SupportedPhysicalSignalDirection {
            get {
                return EInterfaceType.SupportedPhysicalSignalDirection;
            }
        }

        // Returns the one instance built in the constructor.
        public PluginBlockTypeInfo TypeId {
            get {
                return typeId;
            }
        }

        public string TypeName {
            get {
                return typeId.typeName;
            }
        }

        #endregion

        // Exposes the shared template that every block's interface is created from.
        public IElectricalInterfaceType EInterfaceType {
            get {
                return eInterfaceType;
            }
        }
    }
}
