// Stand-in for the host API: the signal chain generator that builds the C code (the host program can't be had here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;

namespace torneTec.HostCoreServer.SignalChainGenerator
{
    public delegate string TransferFunction(string OutParam, params string[] InParam);

    public enum CCodeSection
    {
        Declaration
    }

    public enum SCGPortDirection
    {
        Out
    }

    public enum AccessVarType
    {
        Constant
    }

    public interface IParticipant
    {
        void InitializeFinish();
    }

    public interface IBuildParticipant : IParticipant
    {
        void AddStatusInformation(ref ICoreMessageContainer msgContainer);

        void CleanUp(bool AbortionFlag);
    }

    public interface IMakeParticipant : IParticipant
    {
        void InitializeLocal();

        void InitializeGlobal();

        void CreateCodeGenModel();

        void FinishIOCodeGen();

        void ProvideMakePhaseData();
    }

    public class EventDescriptionData
    {
        public EventDescriptionData(string taskName, string eventNumber, string sourceName)
        {
            TaskName = taskName;
            EventNumber = eventNumber;
            SourceName = sourceName;
        }

        public string TaskName { get; private set; }

        public string EventNumber { get; private set; }

        public string SourceName { get; private set; }
    }

    public class StructureInformation
    {
        public StructureInformation(IPluginFunctionBlock block, string view, string kind)
        {
            Path = string.Join("/", view, kind, block.Name);
        }

        public string Path { get; private set; }
    }

    public class Range<T>
    {
        public Range(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public T Min { get; private set; }

        public T Max { get; private set; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}..{1}", Min, Max);
        }
    }

    /// <summary>
    /// A variable that the build exports for experiment software.
    /// </summary>
    public class VarExportDescription
    {
        internal VarExportDescription(string name, AccessVarType access, string dataType, StructureInformation structure)
        {
            Name = name;
            DataType = dataType;
            Structure = structure;
        }

        public string Name { get; private set; }

        public string DataType { get; private set; }

        public StructureInformation Structure { get; private set; }

        public object TranslatableEntity { get; set; }

        public List<IConvertible> InitialValues { get; set; }

        public object Range { get; set; }
    }

    public interface IVariableExportAgent
    {
        VarExportDescription AddVarExportDescription(string name, AccessVarType access, string dataType, StructureInformation structure);
    }

    public class VariableExportAgent : IVariableExportAgent
    {
        public IList<VarExportDescription> Entries { get; } = new List<VarExportDescription>();

        public VarExportDescription AddVarExportDescription(string name, AccessVarType access, string dataType, StructureInformation structure)
        {
            var entry = new VarExportDescription(name, access, dataType, structure);
            Entries.Add(entry);
            return entry;
        }
    }

    public interface ISignalChainGenerator
    {
        string ApplicationPointerName { get; }

        IVariableExportAgent Agent { get; }

        void AddImport(string header);

        string AddGlobalVariable(string name, string type, int count, bool isStatic);

        uint AddResourceEntry(string entry);

        void AddCodeFragment(string code, CCodeSection section);

        string AddTransferFunction(string target, string[] inParams, TransferFunction transferFunction);

        void AddVariableDescription(string description, bool isTunable, string identifier, string portId, SCGPortDirection direction, string dataType,
                                    int width, double scale, double offset, object absoluteMin, object absoluteMax, string[] linkedPortIds);

        void AddEventDescription(EventDescriptionData data);

        void AddModuleLibrary(string library);

        void UnregisterBuildParticipant(IBuildParticipant participant);

        void UnregisterMakeParticipant(IMakeParticipant participant);
    }

    /// <summary>
    /// The generator of one application: collects what its participants give in a build and renders the C source.
    /// </summary>
    public class ApplicationSignalChainGenerator : ISignalChainGenerator
    {
        // the hooks of the generated application, in the order it calls them
        private static readonly string[] Hooks =
        {
            "ApSimEngineOnInitIoPreRtosInit", "ApSimEngineOnInitIoPostRtosInit", "ApSimEngineOnStartIo", "ApSimEngineRunTimeInit"
        };

        private readonly List<string> imports = new List<string>();
        private readonly List<string> declarations = new List<string>();
        private readonly List<string> resourceEntries = new List<string>();
        private readonly List<Tuple<string, string, string[], TransferFunction>> transferFunctions = new List<Tuple<string, string, string[], TransferFunction>>();

        public IList<IBuildParticipant> BuildParticipants { get; } = new List<IBuildParticipant>();

        public IList<IMakeParticipant> MakeParticipants { get; } = new List<IMakeParticipant>();

        public string ApplicationPointerName
        {
            get { return "pApplication"; }
        }

        public IVariableExportAgent Agent { get; private set; }

        public IList<string> ModuleLibraries { get; } = new List<string>();

        public IList<EventDescriptionData> EventDescriptions { get; } = new List<EventDescriptionData>();

        public CoreMessageContainer Messages { get; private set; }

        public void AddImport(string header)
        {
            imports.Add(header);
        }

        public string AddGlobalVariable(string name, string type, int count, bool isStatic)
        {
            declarations.Add(string.Format("{0}{1} {2}{3};", isStatic ? "static " : "", type.Trim(), name, count > 1 ? "[" + count + "]" : ""));
            return name;
        }

        public uint AddResourceEntry(string entry)
        {
            resourceEntries.Add(entry);
            return (uint)(resourceEntries.Count - 1);
        }

        public void AddCodeFragment(string code, CCodeSection section)
        {
            declarations.Add(code);
        }

        public string AddTransferFunction(string target, string[] inParams, TransferFunction transferFunction)
        {
            string identifier = Hooks.Contains(target) ? "" : "io_" + new string(target.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            transferFunctions.Add(Tuple.Create(target, identifier, inParams ?? new string[0], transferFunction));
            return identifier;
        }

        public void AddVariableDescription(string description, bool isTunable, string identifier, string portId, SCGPortDirection direction, string dataType,
                                           int width, double scale, double offset, object absoluteMin, object absoluteMax, string[] linkedPortIds)
        {
            declarations.Add(string.Format("{0} {1}{2};", dataType, identifier, width > 1 ? "[" + width + "]" : ""));
        }

        public void AddEventDescription(EventDescriptionData data)
        {
            EventDescriptions.Add(data);
        }

        public void AddModuleLibrary(string library)
        {
            ModuleLibraries.Add(library);
        }

        public void UnregisterBuildParticipant(IBuildParticipant participant)
        {
            BuildParticipants.Remove(participant);
        }

        public void UnregisterMakeParticipant(IMakeParticipant participant)
        {
            MakeParticipants.Remove(participant);
        }

        /// <summary>
        /// Host side: runs a build through every participant and returns the C source it produced.
        /// </summary>
        public string Build()
        {
            imports.Clear();
            declarations.Clear();
            resourceEntries.Clear();
            transferFunctions.Clear();
            ModuleLibraries.Clear();
            EventDescriptions.Clear();
            Agent = new VariableExportAgent();

            var makeParticipants = MakeParticipants.ToList();
            makeParticipants.ForEach(p => p.InitializeLocal());
            makeParticipants.ForEach(p => p.InitializeGlobal());
            makeParticipants.ForEach(p => p.CreateCodeGenModel());
            makeParticipants.ForEach(p => p.FinishIOCodeGen());
            makeParticipants.ForEach(p => p.ProvideMakePhaseData());
            makeParticipants.ForEach(p => p.InitializeFinish());

            // the code first: transfer functions add resource entries and declarations
            var code = new StringBuilder();
            foreach (string hook in Hooks)
            {
                code.AppendFormat("\nvoid {0}(void)\n{{\n", hook);
                foreach (var tf in transferFunctions.Where(tf => tf.Item1 == hook))
                {
                    code.Append(tf.Item4(tf.Item2, tf.Item3));
                }
                code.Append("}\n");
            }
            foreach (var tf in transferFunctions.Where(tf => !Hooks.Contains(tf.Item1)))
            {
                code.AppendFormat("\n// {0}\n{1}", tf.Item1, tf.Item4(tf.Item2, tf.Item3));
            }
            var source = new StringBuilder();
            imports.ForEach(header => source.AppendFormat("#include \"{0}\"\n", header));
            source.AppendLine();
            if (resourceEntries.Count > 0)
            {
                source.AppendFormat("DsTResourceEntry g_ResourceMap[] = {{ {0} }};\n", string.Join(", ", resourceEntries));
            }
            declarations.ForEach(declaration => source.AppendLine(declaration));
            source.Append(code);

            ICoreMessageContainer messages = Messages = new CoreMessageContainer("Build");
            foreach (var participant in BuildParticipants.ToList())
            {
                participant.AddStatusInformation(ref messages);
            }
            foreach (var participant in BuildParticipants.ToList())
            {
                participant.CleanUp(false);
            }
            return source.ToString();
        }
    }

    public static class SignalChainGeneratorAccess
    {
        private static readonly ConcurrentDictionary<string, ApplicationSignalChainGenerator> Generators = new ConcurrentDictionary<string, ApplicationSignalChainGenerator>();

        public static ApplicationSignalChainGenerator GetGenerator(string applicationId)
        {
            return Generators.GetOrAdd(applicationId, id => new ApplicationSignalChainGenerator());
        }

        public static ISignalChainGenerator RegisterBuildParticipant(string applicationId, IBuildParticipant participant)
        {
            var generator = GetGenerator(applicationId);
            generator.BuildParticipants.Add(participant);
            return generator;
        }

        public static ISignalChainGenerator RegisterMakeParticipant(string applicationId, IMakeParticipant participant)
        {
            var generator = GetGenerator(applicationId);
            generator.MakeParticipants.Add(participant);
            return generator;
        }
    }

    public static class CodeBuilder
    {
        public static string GenerateFcnCall(string ret, string fcn, string[] args)
        {
            return string.Format("{0}{1}({2});\n", string.IsNullOrEmpty(ret) ? "" : ret + " = ", fcn, string.Join(", ", args));
        }

        public static string GenerateAssignment(string lhs, string rhs)
        {
            return string.Format("{0} = {1};\n", lhs, rhs);
        }

        public static string GenerateSinglelineComment(string text)
        {
            return string.Format("// {0}\n", text);
        }

        public static string GenerateForLoop(string variable, string count, string body)
        {
            return string.Format("for (int {0} = 0; {0} < {1}; {0}++)\n{{\n{2}}}\n", variable, count, body);
        }
    }
}
