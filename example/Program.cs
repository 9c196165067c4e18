// Does the host's part from the command line: loads the plug-in, creates a block, applies the user's steps,
// links the block's ports, runs a build and deletes the block.
// Usage: dotnet run --project example -- ChannelType=MultiIn NibblesPerMessage=4 Channel=3 Status=DeactivatedInModel
using System;
using System.Collections;
using System.Linq;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;
using torneTec.HostCoreServer.SignalChainGenerator;
using torneTec.HostCoreServer.SystemConfiguration;

namespace TypeASentIn.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var pluginAssembly = typeof(TypePlugin).Assembly;
            // Wraps the assembly that defines TypePlugin; its Plugin, CreateBlock, ReadLayout and
            // FuncLibRoot members drive every later step.
            var blockType = new PluginFunctionBlockType(pluginAssembly, "example");
            var plugin = blockType.Plugin;
            Console.WriteLine("TypeName:               {0}", plugin.TypeName);
            Console.WriteLine("TypeId:                 {0} {1} {2}", plugin.TypeId.system, plugin.TypeId.typeName, plugin.TypeId.pluginVersion);
            Console.WriteLine("Description:            {0}", plugin.Description);
            Console.WriteLine("LayoutFileName:         {0}", plugin.LayoutFileName);
            Console.WriteLine("ResourceFileNames:      {0}", string.Join(", ", plugin.ResourceFileNames));
            Console.WriteLine("ParentFolderFileName:   {0}", plugin.ParentFolderFileName);
            Console.WriteLine("SupportedPhysicalLayers: {0}", plugin.SupportedPhysicalLayers);
            Console.WriteLine("SupportedChannelTypes:  {0}", string.Join(", ", plugin.EInterfaceType.SupportedChannelTypes));

            // The block made here is the one edited, linked and built below, and it is removed
            // again by Delete at the end.
            var block = blockType.CreateBlock("SENT_In_1");
            Console.WriteLine("\nCreated block {0}", block.Name);

            // The layout is a sequence of parameter paths. It is used both to resolve argument
            // names and to print every value after the edits.
            var layout = blockType.ReadLayout();
            foreach (string arg in args)
            {
                // The limit of 2 keeps any further '=' inside the value. An argument without '='
                // yields a single element.
                string[] change = arg.Split(new[] { '=' }, 2);
                // Channel and Status are handled before the layout lookup, so they never reach
                // UserChange. int.Parse and Enum.Parse throw on text they cannot read.
                if (change[0] == "Channel")
                {
                    block.MapChannel(int.Parse(change[1]));
                    Console.WriteLine("{0}: channel {1} of {2} mapped", arg, change[1], block.GetConfigParameterValue("ChannelType"));
                    continue;
                }
                if (change[0] == "Status")
                {
                    block.ChangeConfigurationStatus((ConfigurationStatus)Enum.Parse(typeof(ConfigurationStatus), change[1]));
                    // IsProxy is read after the status change so that its effect on the interface
                    // shows in the output.
                    Console.WriteLine("{0}: IsProxy {1}", arg, ((BlockExtension)block.Extension).EInterface.IsProxy);
                    continue;
                }
                // A path matches when it ends in a backslash plus the name, so "NibblesPerMessage"
                // matches "...\NibblesPerMessage" but not a path where the name is only a suffix
                // of the last segment. The first match wins. Without '=', no path is found and "no
                // parameter" is reported.
                string path = layout.FirstOrDefault(p => p.EndsWith(@"\" + change[0]) && change.Length == 2);
                string refusal = path == null ? "no parameter " + change[0] : block.RootNode.GetValue(path).UserChange(change[1]);
                Console.WriteLine("{0}: {1}", arg, refusal == null ? "taken" : "refused, " + refusal);
            }

            Console.WriteLine("\nParameters:");
            foreach (string path in layout)
            {
                var value = block.RootNode.GetValue(path);
                // Parameters that are not enabled get a "(disabled)" suffix.
                Console.WriteLine("  {0} = {1} [{2}] {3}{4}", path, Show(value.Value), value.Range, value.Unit, value.Enabled ? "" : " (disabled)");
            }
            Console.WriteLine("\nFunctions:");
            foreach (var function in block.Functions)
            {
                Console.WriteLine("  {0}", function.Name);
                foreach (var port in function.Ports)
                {
                    var signal = port as IPluginFunctionSignal;
                    // For event ports the signal is null, and only the name is used by the format.
                    Console.WriteLine(signal == null ? "    {0} (event)" : "    {0}: width {1}, initial {2}", port.Name, signal?.Width, Show(signal?.InitialValue));
                    var eventPort = port as FunctionEventPort;
                    if (eventPort != null)
                    {
                        // Event ports get a task name as well as a target, while signal ports link
                        // to the model path alone.
                        eventPort.LinkTo("Model/" + port.Name, "SentInTask");
                    }
                    else
                    {
                        port.LinkTo("Model/" + port.Name);
                    }
                }
            }

            // The generator is found through the application ID of the block type's function
            // library root, so the build covers what was linked above.
            var generator = SignalChainGeneratorAccess.GetGenerator(blockType.FuncLibRoot.ApplicationID);
            Console.WriteLine("\nBuild, C source:\n{0}", generator.Build());
            Console.WriteLine("Export entries:");
            foreach (var entry in ((VariableExportAgent)generator.Agent).Entries)
            {
                Console.WriteLine("  {0} {1} {2} = {3} [{4}]", entry.Structure.Path, entry.DataType, entry.Name, Show(entry.InitialValues), entry.Range);
            }
            Console.WriteLine("Module libraries: {0}", string.Join(", ", generator.ModuleLibraries));
            foreach (var description in generator.EventDescriptions)
            {
                Console.WriteLine("Event description: task {0}, event {1}, source {2}", description.TaskName, description.EventNumber, description.SourceName);
            }
            Console.WriteLine("Status messages:");
            foreach (var message in generator.Messages.SubContainers)
            {
                Console.WriteLine("  {0}", message);
            }

            block.Delete();
            // These counts are printed after Delete to show what is still registered with the
            // generator once the block is gone.
            Console.WriteLine("\nBlock deleted: {0} build and {1} make participants still registered", generator.BuildParticipants.Count, generator.MakeParticipants.Count);
        }

        /// <summary>
        /// Turns a value into printable text. Any enumerable except a string is bracketed and
        /// comma-joined, so {1, 2} becomes "[1, 2]". Strings are excluded because they enumerate as
        /// characters. Scalars use the invariant culture, and null gives an empty string.
        /// </summary>
        private static string Show(object value)
        {
            var list = value as IEnumerable;
            return list != null && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
