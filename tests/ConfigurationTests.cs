/*
 * Checks the parameter tree that the plug-in builds for a block created by the test host: default
 * values, ranges and units, functions and ports, which host parameters are disabled, and how user
 * changes to NibblesPerMessage, EventGeneration and ChannelType reshape the block. Each test
 * creates its own block, so no state carries over between tests. UserChange is expected to return
 * null when a change is accepted, and non-null when it is refused, in which case the old value
 * stays in place.
 */
using System.Linq;
using torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;
using Xunit;
using static TypeASentIn.Tests.TestHost;

namespace TypeASentIn.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void AddBlockStructureAddsTheParametersWithTheChannelTypesDefaultsAndFunctionsSentInAndSentInEvent()
        {
            var block = CreateBlock();

            // All plug-in parameters are read under the PluginSection path prefix, and the values
            // asserted here are the ones the block is created with.
            Assert.Equal(6, block.Value(PluginSection + "NibblesPerMessage").Value);
            Assert.Equal("On", block.Value(PluginSection + "EventGeneration").Value);
            Assert.Equal(2.5, block.Value(PluginSection + "Threshold").Value);
            Assert.Equal("Middle", block.Value(PluginSection + "MeasurementPoint").Value);
            Assert.Equal(5, block.Value(PluginSection + "LowPulseTicks").Value);
            Assert.Equal(51, block.Value(PluginSection + "SynchronisationPulseHighTicks").Value);
            Assert.Equal(7, block.Value(PluginSection + "ZeroNibbleHighTicks").Value);
            Assert.Equal(20.0, block.Value(PluginSection + "TickPeriodTolerance").Value);
            Assert.Equal(3e-6, block.Value(PluginSection + "NominalTickPeriod").Value);
            // The order of the functions matters: SentIn comes first, which is why index 0 is
            // taken as SentIn below.
            Assert.Equal(new[] { "SentIn", "SentInEvent" }, block.Functions.Select(function => function.Name));
            var sentIn = block.Functions[0];
            Assert.Equal(new[] { "TickPeriod", "NibbleVector", "MessageCount", "Diagnostics" }, sentIn.Ports.Select(port => port.Name));
            Assert.IsAssignableFrom<IPluginFunctionEventPort>(block.Functions[1].GetFunctionPort("Event"));
            var nibbleVector = (IPluginFunctionSignal)sentIn.GetFunctionPort("NibbleVector");
            // The nibble vector's width follows the default NibblesPerMessage of 6, and its
            // initial value is six zeros.
            Assert.Equal(6, nibbleVector.Width);
            Assert.Equal(new int[6], nibbleVector.InitialValue);
        }

        [Fact]
        public void ConnectBlockToExtensionsSetsRangesUnitsAndDisablesTheHostsParameters()
        {
            var block = CreateBlock();

            Assert.IsType<BlockExtension>(block.Extension);
            // Each row holds a name, the range as text and a unit, where null means no unit.
            // Ranges are compared by their string form, so NominalTickPeriod reads 3E-06..9E-05
            // and EventGeneration shows its choices as On|Off.
            var expected = new[]
            {
                new[] { "NibblesPerMessage", "1..8", null }, new[] { "Threshold", "0.5..24", "V" }, new[] { "LowPulseTicks", "4..10", "Ticks" },
                new[] { "SynchronisationPulseHighTicks", "40..60", "Ticks" }, new[] { "ZeroNibbleHighTicks", "5..10", "Ticks" },
                new[] { "TickPeriodTolerance", "0..25", "%" }, new[] { "NominalTickPeriod", "3E-06..9E-05", "s" },
                new[] { "EventGeneration", "On|Off", null }, new[] { "Imax", "0..0.1", null }
            };
            foreach (var parameter in expected)
            {
                var value = block.Value(PluginSection + parameter[0]);
                Assert.Equal(parameter[1], value.Range.ToString());
                Assert.Equal(parameter[2], value.Unit);
            }
            // These host-level parameters must be disabled, so the user cannot set them on this
            // block.
            foreach (string name in new[] { "InitializationMode", "TerminationOutputMode", "UserRangeChecking" })
            {
                Assert.False(block.Value(@"ConfigParameters\" + name).Enabled);
            }
            // For every SentIn port, the termination value and the user range are disabled, while
            // the initial value stays editable.
            foreach (string port in new[] { "TickPeriod", "NibbleVector", "MessageCount", "Diagnostics" })
            {
                string parameters = @"Functions\SentIn\InnerPorts\" + port + @"\ConfigParameters\";
                Assert.False(block.Value(parameters + "TerminationValue").Enabled);
                Assert.False(block.Value(parameters + @"UserRange\UserMinimumValue").Enabled);
                Assert.False(block.Value(parameters + @"UserRange\UserMaximumValue").Enabled);
                Assert.True(block.Value(parameters + "InitialValue").Enabled);
            }
        }

        [Fact]
        public void UserChangeOfNibblesPerMessageResizesTheNibbleVectorKeepingOldElements()
        {
            var block = CreateBlock();
            var nibblesPerMessage = block.Value(PluginSection + "NibblesPerMessage");
            // Seeding a known initial value shows which elements survive a resize.
            block.Value(NibbleVector + @"ConfigParameters\InitialValue").Value = new[] { 1, 2, 3, 4, 5, 6 };

            // Growing from 6 to 8 keeps the old elements and pads with zeros, so 1..6 becomes
            // 1,2,3,4,5,6,0,0. ReplaceValue and TerminationValue become all zeros of the new
            // width.
            Assert.Null(nibblesPerMessage.UserChange("8"));

            Assert.Equal(8, block.Value(NibbleVector + @"PortReadOnlyParameters\Width").Value);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 0, 0 }, block.Value(NibbleVector + @"ConfigParameters\InitialValue").Value);
            Assert.Equal(new int[8], block.Value(NibbleVector + @"ConfigParameters\TA_Configuration\ReplaceValue").Value);
            Assert.Equal(new int[8], block.Value(NibbleVector + @"ConfigParameters\TerminationValue").Value);

            // Shrinking to 3 truncates the vector and keeps its first three elements.
            Assert.Null(nibblesPerMessage.UserChange("3"));
            Assert.Equal(new[] { 1, 2, 3 }, block.Value(NibbleVector + @"ConfigParameters\InitialValue").Value);

            // 9 lies outside the range 1..8, so the change is refused, and both the value and the
            // width stay at 3.
            Assert.NotNull(nibblesPerMessage.UserChange("9"));
            Assert.Equal(3, nibblesPerMessage.Value);
            Assert.Equal(3, block.Value(NibbleVector + @"PortReadOnlyParameters\Width").Value);
        }

        [Fact]
        public void NibblesPerMessageChangedByThePluginItselfResizesNothing()
        {
            var block = CreateBlock();
            var nibblesPerMessage = block.Value(PluginSection + "NibblesPerMessage");

            // Setting Value directly and raising the action event imitates a change made by the
            // plug-in rather than by the user. The width and initial value must stay at their
            // defaults for 6 nibbles.
            nibblesPerMessage.Value = 2;
            nibblesPerMessage.RaiseActionEvent();

            Assert.Equal(6, block.Value(NibbleVector + @"PortReadOnlyParameters\Width").Value);
            Assert.Equal(new int[6], block.Value(NibbleVector + @"ConfigParameters\InitialValue").Value);
        }

        [Fact]
        public void UserChangeOfEventGenerationAddsAndRemovesFunctionSentInEvent()
        {
            var block = CreateBlock();
            var eventGeneration = block.Value(PluginSection + "EventGeneration");

            // Off removes SentInEvent, and On recreates it with its Event port. The second Off
            // checks that removing it after it was re-added leaves exactly one function.
            Assert.Null(eventGeneration.UserChange("Off"));
            Assert.Null(block.GetSubElement("SentInEvent"));

            Assert.Null(eventGeneration.UserChange("On"));
            var sentInEvent = Assert.IsType<Function>(block.GetSubElement("SentInEvent"));
            Assert.IsAssignableFrom<IPluginFunctionEventPort>(sentInEvent.GetFunctionPort("Event"));

            Assert.Null(eventGeneration.UserChange("Off"));
            Assert.Null(block.GetSubElement("SentInEvent"));
            Assert.Single(block.Functions);
        }

        [Fact]
        public void UserChangeOfChannelTypeMovesTheImaxAndThresholdRangesAndRefusesUnsupportedTypes()
        {
            var block = CreateBlock();
            var channelType = block.Value(@"ConfigParameters\ChannelType");

            // Switching to MultiIn moves Imax from 0..0.1 to 0..2 and Threshold from 0.5..24 to
            // 0..60.
            Assert.Null(channelType.UserChange("MultiIn"));
            Assert.Equal("0..2", block.Value(PluginSection + "Imax").Range.ToString());
            Assert.Equal("0..60", block.Value(PluginSection + "Threshold").Range.ToString());

            // CanIn is refused, so the channel type keeps MultiIn.
            Assert.NotNull(channelType.UserChange("CanIn"));
            Assert.Equal("MultiIn", channelType.Value);
        }

        [Fact]
        public void UserChangeOfADisabledParameterIsRefused()
        {
            var block = CreateBlock();
            var terminationOutputMode = block.Value(@"ConfigParameters\TerminationOutputMode");

            // TerminationOutputMode is disabled on the block, so a user change is refused and the
            // value stays TerminationValue.
            Assert.NotNull(terminationOutputMode.UserChange("KeepLastValue"));
            Assert.Equal("TerminationValue", terminationOutputMode.Value);
        }
    }
}
