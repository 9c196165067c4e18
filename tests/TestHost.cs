using System;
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
        internal const string PluginSection = @"ConfigParameters\PluginSection\";
        internal const string NibbleVector = @"Functions\SentIn\InnerPorts\NibbleVector\";

        internal static FunctionBlock CreateBlock(out string applicationId)
        {
            applicationId = Guid.NewGuid().ToString();
            return new PluginFunctionBlockType(typeof(TypePlugin).Assembly, applicationId).CreateBlock("SENT_In_1");
        }

        internal static FunctionBlock CreateBlock()
        {
            string applicationId;
            return CreateBlock(out applicationId);
        }

        internal static DataValue Value(this FunctionBlock block, string path)
        {
            return block.RootNode.GetValue(path);
        }
    }
}
