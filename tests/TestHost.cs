using System;
using System.Linq;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;

namespace TypeASentIn.Tests
{
    /// <summary>
    /// The host's part in the tests: loads the plug-in in an application of its own and creates a block.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// Both prefixes end in a backslash so a parameter or port name can be appended and the
        /// result passed to Value.
        /// </summary>
        internal const string PluginSection = @"ConfigParameters\PluginSection\";
        internal const string NibbleVector = @"Functions\SentIn\InnerPorts\NibbleVector\";
        internal static readonly string[] SentInPorts = { "TickPeriod", "NibbleVector", "MessageCount", "Diagnostics" };

        internal static FunctionBlock CreateBlock(out string applicationId)
        {
            // A fresh GUID on each call keeps every block in an application of its own; the out
            // parameter lets a test reach that application.
            applicationId = Guid.NewGuid().ToString();
            return new PluginFunctionBlockType(typeof(TypePlugin).Assembly, applicationId).CreateBlock("SENT_In_1");
        }

        internal static FunctionBlock CreateBlock()
        {
            string applicationId;
            return CreateBlock(out applicationId);
        }

        /// <summary>
        /// Links each port of the block whose name is listed to the model port Model/name, an event port to the task.
        /// </summary>
        internal static void Link(this FunctionBlock block, params string[] portNames)
        {
            // Names are matched across all functions of the block, and a listed name with no
            // matching port is skipped without error.
            foreach (var port in block.Functions.SelectMany(function => function.Ports).Where(port => portNames.Contains(port.Name)))
            {
                // An event port is also bound to the task.
                if (port is FunctionEventPort eventPort)
                {
                    eventPort.LinkTo("Model/" + port.Name, "SentInTask");
                }
                else
                {
                    port.LinkTo("Model/" + port.Name);
                }
            }
        }

        internal static DataValue Value(this FunctionBlock block, string path)
        {
            return block.RootNode.GetValue(path);
        }
    }
}
