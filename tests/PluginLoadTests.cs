/*
 * Checks that the host finds TypePlugin as its assembly's plug-in type, and that creating a block
 * type from that assembly instantiates the plug-in, makes the block type its parent and reports
 * the system, type name and plug-in version as its id.
 */
using torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;
using Xunit;

namespace TypeASentIn.Tests
{
    public class PluginLoadTests
    {
        [Fact]
        public void HostFindsAndCreatesThePluginByItsAttribute()
        {
            Assert.Equal(typeof(TypePlugin), AssemblyLoader.FindPluginType(typeof(TypePlugin).Assembly));

            var blockType = new PluginFunctionBlockType(typeof(TypePlugin).Assembly, "load");

            Assert.IsType<TypePlugin>(blockType.Plugin);
            Assert.Same(blockType, blockType.Plugin.Parent);
            Assert.Equal("SmartHil", blockType.Id.system);
            Assert.Equal("TypeA_SentIn", blockType.Id.typeName);
            Assert.Equal("1.0.0.0", blockType.Id.pluginVersion);
        }
    }
}
