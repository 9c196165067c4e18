/*
 * Connects a SentIn function block to the signal chain generator and emits the driver code for
 * that block during a build. The constructor registers the object as build and make participant
 * and caches the block's function signals. Each build runs InitializeLocal first, which resets
 * per-build flags. InitializeGlobal then runs once, picking simulation or hardware mode and
 * reserving generated global variable names. CreateCodeGenModel registers the TF_ callbacks and
 * the exported constants, and the generator later calls these callbacks, which embed the reserved
 * names into the code. CleanUp ends the build.
 */
using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem.DigitalInput;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;
using torneTec.HostCoreServer.SignalChainGenerator;
using torneTec.HostCoreServer.SystemConfiguration;
using torneTec.HostCoreServer.HwResourceManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn
{
    [DebuggerDisplay("Extension of {ParentBlock}")]
    public class BlockExtension : IFunctionBlockExtension, IDisposable, IBuildParticipant, IMakeParticipant, IParticipant
    {
        /// <summary>
        /// Export agent taken from the generator in InitializeGlobal; CreateVDFEntry dereferences
        /// it, so exports only work after that phase has run.
        /// </summary>
        private IVariableExportAgent agent;
        /// <summary>
        /// Generated global variable names below are returned by AddGlobalVariable in
        /// InitializeGlobal and stay null until then; the TF_ callbacks and CreateVDFEntry write
        /// them into the generated code.
        /// </summary>
        private string tickperiodnominalGlobalVar;
        private string tickPeriodToleranceGlobalVar;
        /// <summary>
        /// Name of the generated DsCIoFuncSentIn pointer; every emitted driver call is built on
        /// this name.
        /// </summary>
        private string codeDriverVarName;
        private CodeGenStrategy codeGenStrategy;
        /// <summary>
        /// Set after the first Dispose call so a repeated call does nothing.
        /// </summary>
        private bool disposed;
        private readonly DigitalInputInterface eInterface;
        /// <summary>
        /// Parsed from the event generation parameter in InitializeGlobal; it selects Enabled or
        /// Disabled in the one-time init code and decides whether an event description is added.
        /// </summary>
        private BinarySwitch eventEnable;
        private IPluginFunctionSignal fp_diagnostics;
        private IPluginFunctionSignal fp_messageCount;
        private IPluginFunctionSignal fp_nibbleVector;
        private IPluginFunctionSignal fp_tickPeriod;
        private IPluginFunction function;
        /// <summary>
        /// Makes repeated InitializeGlobal calls within one build no-ops; InitializeLocal clears it
        /// for the next build.
        /// </summary>
        private bool initGlobalPhasePerformed;
        private bool validIOtriggering;
        private string measurementPointGlobalVar;
        private string nibbleVectorInitGlobalVar;
        private ISignalChainGenerator sigChainGen;
        private string syncPulseHighTicsGlobalVar;
        private string thresholdGlobalVar;
        private string lowPulseTicsGlobalVar;
        private string zeroNibbleHighTicsGlobalVar;

        public IPluginFunctionBlock ParentBlock { get; set; }

        public BlockExtension(IPluginFunctionBlock parent, DigitalInputInterface eInterface)
        {
            ParentBlock = parent;
            this.eInterface = eInterface;

            // The modifier returns the default leaf unchanged and ignores the signal name, so no
            // requirement is altered.
            eInterface.AbstractRequirementModifier = (defaultLeaf, signalName) => defaultLeaf;

            // Only this call's result is kept; the stored generator is used for all later code
            // generation calls and for unregistering in Dispose.
            this.sigChainGen = SignalChainGeneratorAccess.RegisterBuildParticipant(parent.Parent.FuncLibRoot.ApplicationID, this);

            SignalChainGeneratorAccess.RegisterMakeParticipant(parent.Parent.FuncLibRoot.ApplicationID, this);

            // A direct cast, so a sub-element of another type throws InvalidCastException here.
            this.function = (IPluginFunction)ParentBlock.GetSubElement(DataModel.F_SentIn.Name);

            fp_diagnostics = Helpers.GetFunctionSignal(parent, DataModel.F_SentIn.FP_Diagnostics.Name, DataModel.F_SentIn.Name);

            fp_messageCount = Helpers.GetFunctionSignal(parent, DataModel.F_SentIn.FP_MessageCount.Name, DataModel.F_SentIn.Name);

            fp_nibbleVector = Helpers.GetFunctionSignal(parent, DataModel.F_SentIn.FP_NibbleVector.Name, DataModel.F_SentIn.Name);

            fp_tickPeriod = Helpers.GetFunctionSignal(parent, DataModel.F_SentIn.FP_TickPeriod.Name, DataModel.F_SentIn.Name);

            // Requirements are updated before the checks are attached to the interface.
            eInterface.UpdateHardwareResourceRequirements();
            eInterface.AttachChecks();
        }

        public DigitalInputInterface EInterface { get { return eInterface; } }

        public bool IsBuildRunning { get; private set; }

        public bool ValidHwResources { get; private set; }

        public bool ValidIOAccess { get; private set; }

        /// <summary>
        /// Warnings are added only while a build is running, between InitializeLocal and CleanUp.
        /// ValidHwResources is false in simulation mode. ValidIOAccess stays false unless the block
        /// has valid IO triggering.
        /// </summary>
        public void AddStatusInformation(ref ICoreMessageContainer msgContainer)
        {
            if (IsBuildRunning)
            {
                if (!ValidHwResources)
                {
                    var msg = MessageHelper.GetMessage(MessageId.Warning_Model_Function_RemoveSettingsOfPortsInFunctionParameterDialog, ParentBlock.TranslatedName);
                    msgContainer.AddSubContainer(msg);
                }
                if (!ValidIOAccess)
                {
                    var msg = MessageHelper.GetMessage(MessageId.Warning_Model_Function_RemoveSettingsOfPortsInIoTechnologyDialog, ParentBlock.TranslatedName);
                    msgContainer.AddSubContainer(msg);
                }
            }
        }

        public string GetPreSelectionId(object selectedItem)
        {
            return null;
        }

        public void OnConfigurationStatusChanged(ConfigurationStatus status)
        {
            // Only these two statuses change the proxy state; any other status leaves IsProxy as
            // it is.
            switch (status)
            {
                case ConfigurationStatus.DeactivatedInModel:
                    EInterface.IsProxy = true;
                    break;

                case ConfigurationStatus.ActivatedInModelAndProcessorSet:
                    EInterface.IsProxy = false;
                    break;

                default:
                    break;
            }
        }

        public void OnPropertyHide(IWorkingValue workingValue) { }

        public void OnPropertyShow(IWorkingValue workingValue) { }

        public void UpdateStructure() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unregistering from the generator happens only on the explicit Dispose path. ParentBlock
        /// is nulled in both paths, so afterwards members such as BuildParticipantName throw
        /// NullReferenceException.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.sigChainGen.UnregisterBuildParticipant(this);
                    this.sigChainGen.UnregisterMakeParticipant(this);
                }
                this.ParentBlock = null;
            }
            this.disposed = true;
        }

        #region IBuildParticipant Members

        public string BuildParticipantName { get { return this.ParentBlock.TranslatedName; } }

        /// <summary>
        /// Runs whether or not the build was aborted. It clears the resource table indices stored
        /// by TF_AP_OneTimeInit and ends the build-running state that AddStatusInformation checks.
        /// </summary>
        public void CleanUp(bool AbortionFlag)
        {
            ParentBlock.ClearResourceTableIndices();
            IsBuildRunning = false;
        }

        #endregion IBuildParticipant Members

        #region Functions for code generator callbacks

        private InitializationMode GetInitializationMode()
        {
            var initMode = Helpers.GetValue(ParentBlock, DataModel.CP_InitMode.Path);
            return (InitializationMode)Enum.Parse(typeof(InitializationMode), initMode.Value.ToString());
        }

        protected BinarySwitch GetUserRangeMode()
        {
            var userRangeChecking = Helpers.GetValue(ParentBlock, DataModel.CP_UserRangeChecking.Path);
            return (BinarySwitch)Enum.Parse(typeof(BinarySwitch), userRangeChecking.Value.ToString());
        }

        /// <summary>
        /// Registered for the pre-RTOS init hook. It emits the assignment of the driver pointer
        /// from the create call; the callback parameters are not used.
        /// </summary>
        private string TF_AP_CreateObjects(string OutParam, params string[] InParam)
        {
            return CodeBuilder.GenerateFcnCall(this.codeDriverVarName, "DsCIoFuncSentIn::create", new string[] { "ErrorList", sigChainGen.ApplicationPointerName });
        }

        /// <summary>
        /// Registered for the post-RTOS init hook. It emits code that binds modules and channels,
        /// assigns the parameter globals and configures the driver, and it records one resource
        /// table index per channel role on the block.
        /// </summary>
        private string TF_AP_OneTimeInit(string OutParam, params string[] InParam)
        {
            StringBuilder codeBlock = new StringBuilder();

            // Function modules are bound to the driver only when valid IO triggering was found in
            // InitializeGlobal.
            if (ValidIOAccess)
            {
                codeBlock.Append(CodeBuilder.GenerateSinglelineComment("Bind driver to function module"));
                foreach (var fmName in function.FunctionModulesVariableNames)
                {
                    codeBlock.Append(string.Format("{0}->bindDriver(ErrorList, {1});", fmName, codeDriverVarName));
                }
            }

            codeBlock.Append(CodeBuilder.GenerateSinglelineComment("Bind IO channels to driver"));

            ResourceRequirement resReq = ParentBlock.HwRequirements.ConcreteRequirements.InternalTree;
            Dictionary<ChannelRole, int> resTableIndices = new Dictionary<ChannelRole, int>();

            // Channel numbers start at 1 and count the leaves in DeepAtoms order, so the second
            // leaf gets macro suffix _CHANNEL_2.
            int channelNumber = 1;
            foreach (var leaf in resReq.DeepAtoms)
            {
                string chAddr = "0,{0},0";

                ChannelRole cr = ParentBlock.HwRequirements.ConcreteRequirements.GetChannelRole(leaf);

                // Only with valid hardware resources is the mapped resource's ChannelAddress
                // looked up; otherwise the default address string is passed to AddResourceEntry as
                // it is.
                if (ValidHwResources)
                {
                    var res = ParentBlock.ResourceManager.GetMappedResource(leaf);
                    chAddr = res.GetPropertyValue(HilSystem.PropertyKeys.ChannelAddress).ToString();
                }

                uint resTableIndex = sigChainGen.AddResourceEntry(string.Format("DS_IO_CH({0})", chAddr));
                int resTableIndexValue = Convert.ToInt32(resTableIndex, NumberFormatInfo.InvariantInfo);

                // Dictionary.Add throws ArgumentException if two leaves report the same channel
                // role.
                resTableIndices.Add(cr, resTableIndexValue);

                // For a block named "In#1" the first channel macro is IN_1_CHANNEL_1, and it is
                // declared as a DS_IO_MAP of the resource table index.
                var chMacro = string.Format("{0}_CHANNEL_{1}", InternalBlockName.ToUpper(CultureInfo.InvariantCulture), channelNumber);
                sigChainGen.AddCodeFragment(string.Format("#define {0} DS_IO_MAP(g_ResourceMap, {1})", chMacro, resTableIndexValue),
                                            CCodeSection.Declaration);

                codeBlock.Append(CodeBuilder.GenerateFcnCall("", string.Format("{0}->bindIoChannel", this.codeDriverVarName), new string[]
                {
                    "ErrorList",
                    string.Format("DsCIoChannel::getInstance(ErrorList, {0})", chMacro),
                    "DsNIoFuncSentIn::LogicalChannel::Default",
                    "DsNIoFuncSentIn::ChannelProperties::Enhancement::None | DsNIoFuncSentIn::ChannelProperties::Role::Default"
                }));

                channelNumber++;
            }

            // These indices are cleared again in CleanUp.
            ParentBlock.SetResourceTableIndices(resTableIndices);

            codeBlock.Append(CreateAssignment(this.lowPulseTicsGlobalVar, DataModel.CP_LowPulseTicks.Path));

            codeBlock.Append(CreateAssignment(this.syncPulseHighTicsGlobalVar, DataModel.CP_SynchronisationPulseHighTicks.Path));

            codeBlock.Append(CreateAssignment(this.zeroNibbleHighTicsGlobalVar, DataModel.CP_ZeroNibbleHighTicks.Path));

            // The stored tolerance is divided by 100, so a value of 5 is written as 0.05; the
            // value must be a boxed double, or the cast throws InvalidCastException.
            codeBlock.Append(CreateAssignment(this.tickPeriodToleranceGlobalVar, DataModel.CP_TickPeriodTolerance.Path, oval => Helpers.ToCode((double)oval / 100)));

            codeBlock.Append(CreateAssignment(this.thresholdGlobalVar, DataModel.CP_Threshold.Path));

            // The stored string is appended to the MeasurementPoint scope as an enum member name.
            codeBlock.Append(CreateAssignment(this.measurementPointGlobalVar, DataModel.CP_MeasurementPoint.Path, obj => string.Format("DsNIoFuncSentIn::MeasurementPoint::{0}", (string)obj)));

            codeBlock.Append(CreateAssignment(this.tickperiodnominalGlobalVar, DataModel.CP_NominalTickPeriod.Path));

            // Event generation is Enabled only when eventEnable is On; Off gives Disabled.
            codeBlock.Append(CodeBuilder.GenerateFcnCall("", string.Format("{0}->setEventGeneration", codeDriverVarName),
                new string[] { "ErrorList", string.Format("DsNIoFuncSentIn::EventGeneration::{0}", (eventEnable == BinarySwitch.On) ? "Enabled" : "Disabled") }));

            // The nibble count per message is the width of the nibble vector signal.
            codeBlock.Append(CodeBuilder.GenerateFcnCall("", string.Format("{0}->setNibblesPerMessage", codeDriverVarName),
                    new string[] { "ErrorList", Helpers.ToCode(fp_nibbleVector.Width) }));

            SetFuseTripLevel(codeBlock);

            // The translated block name is wrapped in double quotes as it stands.
            codeBlock.Append(CodeBuilder.GenerateFcnCall("", codeDriverVarName + "->setName", new string[] { "ErrorList", "\"" + BuildParticipantName + "\"" }));

            return codeBlock.ToString();
        }

        /// <summary>
        /// Only MultiIn channels get a fuse trip level, set from the rated current of the "Signal"
        /// channel.
        /// </summary>
        internal void SetFuseTripLevel(StringBuilder codeBlock)
        {
            if (EInterface.ChannelType == ChannelTypeNames.MultiIn)
            {
                double ratedCurr = EInterface.GetRatedCurrent("Signal");
                codeBlock.Append(CodeBuilder.GenerateFcnCall("", codeDriverVarName + "->setFuseTripLevel",
                            new string[] { "ErrorList", "DsNIoFuncSentIn::LogicalChannel::Default", Helpers.ToCode(ratedCurr) }));
            }
        }

        /// <summary>
        /// Default conversion through IConvertible, used for plain numeric parameters.
        /// </summary>
        private string CreateAssignment(string var, string path)
        {
            return CreateAssignment(var, path, obj => Helpers.ToCode((IConvertible)obj));
        }

        /// <summary>
        /// Reads the parameter's current value from the block at build time and emits "var =
        /// converted value".
        /// </summary>
        private string CreateAssignment(string var, string path, Converter<object, string> convert)
        {
            return CodeBuilder.GenerateAssignment(var, convert(Helpers.GetValue(ParentBlock, path).Value));
        }

        /// <summary>
        /// Emits a driver call with ErrorList and one argument and no result variable.
        /// </summary>
        private string CallAction(string fcn, string arg)
        {
            return CodeBuilder.GenerateFcnCall("", string.Format("{0}->{1}", this.codeDriverVarName, fcn), new string[] { "ErrorList", arg });
        }

        /// <summary>
        /// Emits a driver call with only ErrorList and assigns its result to ret.
        /// </summary>
        private string CallFunc(string ret, string fcn)
        {
            return CodeBuilder.GenerateFcnCall(ret, string.Format("{0}->{1}", this.codeDriverVarName, fcn), new string[] { "ErrorList" });
        }

        /// <summary>
        /// Shared by the start and run-time init hooks. It emits the initial tick period, message
        /// count and diagnostics. It also fetches the driver's initial nibble vector pointer into
        /// the global and writes each element: with width 3 it emits assignments to [0], [1] and
        /// [2]. InitialValue must hold at least Width entries, or indexing throws.
        /// </summary>
        private void SetInitialParameters(StringBuilder codeBlock)
        {
            codeBlock.Append(CallAction("setTickPeriodInitial", Helpers.ToCode((double)fp_tickPeriod.InitialValue)));
            codeBlock.Append(CallFunc(nibbleVectorInitGlobalVar, "getNibbleVectorInitial"));
            var initialNibbleVector = (int[])fp_nibbleVector.InitialValue;
            for (int index = 0; index < fp_nibbleVector.Width; index++)
            {
                codeBlock.Append(CodeBuilder.GenerateAssignment(string.Format("{0}[{1}]", nibbleVectorInitGlobalVar, Helpers.ToCode(index)), Helpers.ToCode(initialNibbleVector[index])));
            }
            codeBlock.Append(CallAction("setMessageCountInitial", fp_messageCount.InitialValue.ToString()));
            codeBlock.Append(CallAction("setDiagnosticInitial", fp_diagnostics.InitialValue.ToString()));
        }

        /// <summary>
        /// Registered for the start hook. After the initial values it passes the global variable
        /// names, not literal values, to the setters, so the driver gets whatever the globals hold
        /// at start: the values assigned in TF_AP_OneTimeInit or the exported constants.
        /// </summary>
        private string TF_AP_Init(string OutParam, params string[] InParam)
        {
            StringBuilder codeBlock = new StringBuilder();

            SetInitialParameters(codeBlock);

            codeBlock.Append(CallAction("setLowTicks", lowPulseTicsGlobalVar));

            codeBlock.Append(CallAction("setHighTicksSync", syncPulseHighTicsGlobalVar));

            codeBlock.Append(CallAction("setHighTicksZeroNibble", zeroNibbleHighTicsGlobalVar));

            codeBlock.Append(CallAction("setTickPeriodTolerance", tickPeriodToleranceGlobalVar));

            codeBlock.Append(CallAction("setThreshold", thresholdGlobalVar));

            codeBlock.Append(CallAction("setMeasurementPoint", measurementPointGlobalVar));

            codeBlock.Append(CallAction("setTickPeriodNominal", tickperiodnominalGlobalVar));

            return codeBlock.ToString();
        }

        /// <summary>
        /// Reapplies only the initial signal values; the pulse, tolerance, threshold and
        /// measurement settings are not sent again.
        /// </summary>
        private string TF_AP_RunTimeInit(string OutParam, params string[] InParam)
        {
            StringBuilder codeBlock = new StringBuilder();
            SetInitialParameters(codeBlock);
            return codeBlock.ToString();
        }

        private string TF_FP_Diagnostics(string OutParam, params string[] InParam)
        {
            return CodeBuilder.GenerateFcnCall(OutParam, string.Format("{0}->getDiagnostic", codeDriverVarName), new string[] { "ErrorList" });
        }

        /// <summary>
        /// With width 1 the first element is assigned straight to the scalar output. For a wider
        /// vector, say width 6, the code keeps the driver's array in a local nibbleVector pointer
        /// and emits a loop copying six elements into OutParam[i].
        /// </summary>
        private string TF_FP_NibbleValue(string OutParam, params string[] InParam)
        {
            if (fp_nibbleVector.Width == 1)
            {
                return CodeBuilder.GenerateAssignment(OutParam, string.Format("{0}->getNibbleVector(ErrorList)[0]", codeDriverVarName));
            }
            var codeBlock = new StringBuilder();
            codeBlock.Append(CodeBuilder.GenerateAssignment("Int8* nibbleVector", string.Format("{0}->getNibbleVector(ErrorList)", codeDriverVarName)));
            var forBody = CodeBuilder.GenerateAssignment(string.Format("{0}[i]", OutParam), "nibbleVector[i]");
            codeBlock.Append(CodeBuilder.GenerateForLoop("i", Helpers.ToCode(fp_nibbleVector.Width), forBody));
            return codeBlock.ToString();
        }

        private string TF_FP_TickPeriod(string OutParam, params string[] InParam)
        {
            return CodeBuilder.GenerateFcnCall(OutParam, string.Format("{0}->getTickPeriod", codeDriverVarName), new string[] { "ErrorList" });
        }

        private string TF_FP_MessageCount(string OutParam, params string[] InParam)
        {
            return CodeBuilder.GenerateFcnCall(OutParam, string.Format("{0}->getMessageCount", codeDriverVarName), new string[] { "ErrorList" });
        }

        /// <summary>
        /// Adds one transfer function and one matching variable description per linked port ID. The
        /// description takes the port's type, width, scaling and absolute range, plus the given
        /// direction.
        /// </summary>
        private void CreateCodeGenModelForFunctionSignal(IPluginFunctionSignal port, TransferFunction transferFunction, SCGPortDirection direction)
        {
            foreach (string portId in port.GetLinkedPortIDs(true))
            {
                string identifier = this.sigChainGen.AddTransferFunction(portId, null, transferFunction);
                this.sigChainGen.AddVariableDescription(null, false, identifier, port.GetId(), direction, port.DataType,
                                                        port.Width, port.Scale, port.Offset, port.AbsoluteMin, port.AbsoluteMax, new string[] { portId });
            }
        }

        #endregion Functions for code generator callbacks

        #region IMakeParticipant Members

        /// <summary>
        /// Needs InitializeGlobal to have run first, because the callbacks and exports use the
        /// names and agent set there. The four hook callbacks are registered on every build. Output
        /// signals get code only with valid IO access and only when linked, and each tunable
        /// parameter is exported as a constant.
        /// </summary>
        public void CreateCodeGenModel()
        {
            sigChainGen.AddImport("DsIoFuncSentIn.h");
            sigChainGen.AddTransferFunction("ApSimEngineOnInitIoPreRtosInit", null, TF_AP_CreateObjects);
            sigChainGen.AddTransferFunction("ApSimEngineOnInitIoPostRtosInit", null, TF_AP_OneTimeInit);
            sigChainGen.AddTransferFunction("ApSimEngineOnStartIo", null, TF_AP_Init);
            sigChainGen.AddTransferFunction("ApSimEngineRunTimeInit", null, TF_AP_RunTimeInit);

            if (ValidIOAccess == true)
            {
                if (fp_diagnostics.IsLinked())
                {
                    CreateCodeGenModelForFunctionSignal(fp_diagnostics, TF_FP_Diagnostics, SCGPortDirection.Out);
                }
                if (fp_nibbleVector.IsLinked())
                {
                    CreateCodeGenModelForFunctionSignal(fp_nibbleVector, TF_FP_NibbleValue, SCGPortDirection.Out);
                }
                if (fp_tickPeriod.IsLinked())
                {
                    CreateCodeGenModelForFunctionSignal(fp_tickPeriod, TF_FP_TickPeriod, SCGPortDirection.Out);
                }
                if (fp_messageCount.IsLinked())
                {
                    CreateCodeGenModelForFunctionSignal(fp_messageCount, TF_FP_MessageCount, SCGPortDirection.Out);
                }
            }

            // Tick counts are exported as UInt32; Convert.ToUInt32 throws OverflowException on
            // negative or too large values.
            CreateVDFEntry(DataModel.CP_LowPulseTicks.Path, lowPulseTicsGlobalVar, DataModel.CP_LowPulseTicks.DataType, DataModel.CP_LowPulseTicks.MinRange,
                            DataModel.CP_LowPulseTicks.MaxRange, val => Convert.ToUInt32(val));

            CreateVDFEntry(DataModel.CP_SynchronisationPulseHighTicks.Path, syncPulseHighTicsGlobalVar, DataModel.CP_SynchronisationPulseHighTicks.DataType,
                            DataModel.CP_SynchronisationPulseHighTicks.MinRange, DataModel.CP_SynchronisationPulseHighTicks.MaxRange, val => Convert.ToUInt32(val));

            CreateVDFEntry(DataModel.CP_ZeroNibbleHighTicks.Path, zeroNibbleHighTicsGlobalVar, DataModel.CP_ZeroNibbleHighTicks.DataType,
                            DataModel.CP_ZeroNibbleHighTicks.MinRange, DataModel.CP_ZeroNibbleHighTicks.MaxRange, val => Convert.ToUInt32(val));

            // Range bounds and initial value are all divided by 100, matching the scaling in
            // TF_AP_OneTimeInit, so a range of 1 to 10 is exported as 0.01 to 0.1.
            CreateVDFEntry(DataModel.CP_TickPeriodTolerance.Path, tickPeriodToleranceGlobalVar, DataModel.CP_TickPeriodTolerance.DataType,
                            i => DataModel.CP_TickPeriodTolerance.MinRange(i) / 100d, i => DataModel.CP_TickPeriodTolerance.MaxRange(i) / 100d, val => Convert.ToDouble(val) / 100);

            CreateVDFEntry(DataModel.CP_Threshold.Path, thresholdGlobalVar, DataModel.CP_Threshold.DataType,
                            DataModel.CP_Threshold.MinRange, DataModel.CP_Threshold.MaxRange, val => Convert.ToDouble(val));

            // The exported value is the enum ordinal plus one, so the first MeasurementPoint
            // member exports 1 and the second exports 2, inside the fixed range 1 to 2.
            CreateVDFEntry(DataModel.CP_MeasurementPoint.Path, this.measurementPointGlobalVar, DataModel.CP_MeasurementPoint.DataType, 1, 2,
                            val => 1 + (int)Enum.Parse(typeof(MeasurementPoint), (string)val));

            CreateVDFEntry(DataModel.CP_NominalTickPeriod.Path, this.tickperiodnominalGlobalVar, DataModel.CP_NominalTickPeriod.DataType,
                            DataModel.CP_NominalTickPeriod.MinRange, DataModel.CP_NominalTickPeriod.MaxRange, val => Convert.ToDouble(val));
        }

        public void FinishIOCodeGen()
        {
        }

        public string GetClaimId(string Level) { return null; }

        #endregion IMakeParticipant Members

        #region IParticipant Members

        public void InitializeFinish()
        {
        }

        #endregion IParticipant Members

        /// <summary>
        /// Only valid ports of type Property get the flag; all other ports keep their current
        /// setting.
        /// </summary>
        internal void SetSignalPortsConnectedWithSimulatedResources(bool isConnectedWithSimulatedResources)
        {
            foreach (IPluginSignalPort signalPort in ParentBlock.SignalPorts)
            {
                if (signalPort.PortState != PortStatus.Invalid && signalPort.PortType == SignalPortType.Property)
                {
                    signalPort.IsConnectedWithSimulatedResources = isConnectedWithSimulatedResources;
                }
            }
        }

        /// <summary>
        /// Creates a variant specific variable export entry.
        /// </summary>
        /// <typeparam name="T">the type of the min and max inventory function.</typeparam>
        /// <param name="dataModelPath">the data model path</param>
        /// <param name="globalVar">the global variable name</param>
        /// <param name="type">the type of the global variable</param>
        /// <param name="min">the function giving the min value for the current variant</param>
        /// <param name="max">the function giving the max value for the current variant</param>
        /// <param name="convert">the convert function to use</param>
        private void CreateVDFEntry<T>(string dataModelPath, string globalVar, string type, Func<Inventory, T> min, Func<Inventory, T> max, Func<object, IConvertible> convert) where T : IConvertible
        {
            // The inventory is built from the interface's channel type, so the bounds come from
            // the active hardware variant and are evaluated once.
            var inv = new Inventory(eInterface.ChannelType);
            CreateVDFEntry(dataModelPath, globalVar, type, min(inv), max(inv), convert);
        }

        /// <summary>
        /// Creates a variant varying variable export entry.
        /// </summary>
        /// <typeparam name="T">the type of the min and max value.</typeparam>
        /// <param name="dataModelPath">the data model path of the parameter.</param>
        /// <param name="globalVar">the global variable name.</param>
        /// <param name="type">the type of the global variable</param>
        /// <param name="min">the min value.</param>
        /// <param name="max">the max value.</param>
        /// <param name="convert">the convert function to use</param>
        private void CreateVDFEntry<T>(string dataModelPath, string globalVar, string type, T min, T max, Func<object, IConvertible> convert) where T : IConvertible
        {
            // The export entry is a Constant tied to the block's "Normal" structure node. Its
            // initial value is a single-element list holding the converted current parameter
            // value, and its range takes the given bounds.
            var parameter = Helpers.GetValue(ParentBlock, dataModelPath);
            StructureInformation si = new StructureInformation(ParentBlock, @"Normal", "FunctionBlock");
            var vde = this.agent.AddVarExportDescription(globalVar, AccessVarType.Constant, type, si);
            vde.TranslatableEntity = parameter;
            vde.InitialValues = new List<IConvertible>() { convert(parameter.Value) };
            vde.Range = new Range<T>(min, max);
        }

        #region Help functions

        /// <summary>
        /// Internal block name (underscores instead of hash)
        /// </summary>
        private string InternalBlockName
        {
            get
            {
                // For example "In#1" becomes "In_1", so the name fits the generated identifiers
                // and macros.
                return ParentBlock.Name.Replace('#', '_');
            }
        }

        #endregion Help functions

        #region IMakeParticipant Members

        public void InitializeGlobal()
        {
            // The guard keeps the global names, event description and TA registration from being
            // added twice in one build.
            if (this.initGlobalPhasePerformed == true)
                return;
            this.codeGenStrategy = ParentBlock.CheckHwResourcesForCodeGen();

            // check for io triggering
            this.validIOtriggering = ParentBlock.HasValidIOTriggering(false);

            // Simulation mode marks the property ports as connected with simulated resources and
            // clears ValidHwResources, which makes TF_AP_OneTimeInit skip mapped channel
            // addresses.
            if (codeGenStrategy == CodeGenStrategy.Simulation)
            {
                SetSignalPortsConnectedWithSimulatedResources(true);
                ValidHwResources = false;
            }
            else
            {
                SetSignalPortsConnectedWithSimulatedResources(false);
                ValidHwResources = true;
            }

            this.agent = sigChainGen.Agent;

            // Each global is requested from the generator, which returns the name to use; that
            // returned name is the one stored, not the requested one.
            this.codeDriverVarName = sigChainGen.AddGlobalVariable(string.Format("p{0}", InternalBlockName), "DsCIoFuncSentIn * ", 1, false);
            lowPulseTicsGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_LowPulseTics", InternalBlockName), DataModel.CP_LowPulseTicks.DataType, 1, false);
            zeroNibbleHighTicsGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_ZeroNibbleHighTics", InternalBlockName), DataModel.CP_ZeroNibbleHighTicks.DataType, 1, false);
            syncPulseHighTicsGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_SyncPulseHighTics", InternalBlockName), DataModel.CP_SynchronisationPulseHighTicks.DataType, 1, false);
            tickPeriodToleranceGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_TickPeriodTolerance", InternalBlockName), DataModel.CP_TickPeriodTolerance.DataType, 1, false);
            thresholdGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_Threshold", InternalBlockName), DataModel.CP_Threshold.DataType, 1, false);
            measurementPointGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_MeasurementPoint", InternalBlockName), DataModel.CP_MeasurementPoint.DataType, 1, false);
            tickperiodnominalGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_TickPeriodNominal", InternalBlockName), DataModel.CP_NominalTickPeriod.DataType, 1, false);
            nibbleVectorInitGlobalVar = sigChainGen.AddGlobalVariable(string.Format("{0}_NibbleVectorInit", InternalBlockName), "Int8*", 1, false);

            // ValidIOAccess becomes true only here and is reset in InitializeLocal, so it reflects
            // the current build's triggering check.
            if (ParentBlock.HasValidIOTriggering(false) == true)
            {
                ValidIOAccess = true;
                ParentBlock.RegisterAsTARelevant();
            }

            object val = ParentBlock.GetConfigParameterValue(DataModel.CP_EventGeneration.ConfigParameterPath);
            // The parameter must be a string naming a BinarySwitch member; anything else makes the
            // cast or Enum.Parse throw.
            this.eventEnable = (BinarySwitch)Enum.Parse(typeof(BinarySwitch), (string)val);

            IPluginFunctionEventPort eventPort = Helpers.GetEventPort(ParentBlock, DataModel.F_SentInEvent.FP_Event.Name, DataModel.F_SentInEvent.Name);

            // An event description tied to the driver variable is added only when events are
            // enabled and the event port exists and is linked.
            if (eventEnable == BinarySwitch.On && eventPort != null && eventPort.IsLinked())
            {
                EventDescriptionData eData = new EventDescriptionData(eventPort.TaskName, "0", this.codeDriverVarName);
                this.sigChainGen.AddEventDescription(eData);
            }

            this.initGlobalPhasePerformed = true;
        }

        /// <summary>
        /// Called at the start of each build, before InitializeGlobal. Clearing the guard lets the
        /// global phase run again, and ValidIOAccess starts false until triggering is confirmed.
        /// </summary>
        public void InitializeLocal()
        {
            IsBuildRunning = true;
            this.initGlobalPhasePerformed = false;

            ValidIOAccess = false;
        }

        #endregion IMakeParticipant Members

        #region IBuildParticipant Members

        // Inherited from IBuildParticipant
        public bool Enabled
        {
            // The participant reports itself as enabled unconditionally.
            get { return true; }
        }

        #endregion IBuildParticipant Members

        #region IMakeParticipant Members

        // Inherited from IMakeParticipant
        public void ProvideMakePhaseData()
        {
            // add the dssentindrv module library
            sigChainGen.AddModuleLibrary("dssentindrv");
        }

        #endregion IMakeParticipant Members
    }
}
