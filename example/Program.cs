// Does the host's part from the command line: loads the plug-in, creates a block, applies the user's changes.
// Usage: dotnet run --project example -- NibblesPerMessage=4 EventGeneration=Off ChannelType=MultiIn
using System;
using System.Collections;
using System.Linq;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;

namespace TypeASentIn.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var pluginAssembly = typeof(torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn.TypePlugin).Assembly;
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

            var block = blockType.CreateBlock("SENT_In_1");
            Console.WriteLine("\nCreated block {0}", block.Name);

            var layout = blockType.ReadLayout();
            foreach (string arg in args)
            {
                string[] change = arg.Split(new[] { '=' }, 2);
                string path = layout.FirstOrDefault(p => p.EndsWith(@"\" + change[0]) && change.Length == 2);
                string refusal = path == null ? "no parameter " + change[0] : block.RootNode.GetValue(path).UserChange(change[1]);
                Console.WriteLine("{0}: {1}", arg, refusal == null ? "taken" : "refused, " + refusal);
            }

            Console.WriteLine("\nParameters:");
            foreach (string path in layout)
            {
                var value = block.RootNode.GetValue(path);
                Console.WriteLine("  {0} = {1} [{2}] {3}{4}", path, Show(value.Value), value.Range, value.Unit, value.Enabled ? "" : " (disabled)");
            }
            Console.WriteLine("\nFunctions:");
            foreach (var function in block.Functions)
            {
                Console.WriteLine("  {0}", function.Name);
                foreach (var port in function.Ports)
                {
                    var signal = port as IPluginFunctionSignal;
                    Console.WriteLine(signal == null ? "    {0} (event)" : "    {0}: width {1}, initial {2}", port.Name, signal?.Width, Show(signal?.InitialValue));
                }
            }
        }

        private static string Show(object value)
        {
            var list = value as IEnumerable;
            return list != null && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
