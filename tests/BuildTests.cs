/*
 * Tests that a SENT input block from the test host, with its parameters set, its channel mapped
 * and its ports linked, produces the expected C source, variable exports, event descriptions,
 * module library and warnings in a build of the stub generator. Each build test fetches the
 * generator through SignalChainGeneratorAccess with the application id that CreateBlock hands out,
 * calls Build, and checks the returned text. Hook cuts out the body of one generated hook function
 * so that its statements can be compared in order. Every Build clears what the previous build
 * collected, so a test can change the block and build again.
 */
using System.Globalization;
using System.Linq;
using torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn;
using torneTec.HostCoreServer.SignalChainGenerator;
using torneTec.HostCoreServer.SystemConfiguration;
using Xunit;
using static TypeASentIn.Tests.TestHost;

namespace TypeASentIn.Tests
{
    public class BuildTests
    {
        /// <summary>
        /// Takes the text between the hook's opening "void X(void)\n{\n" and the next "\n}\n". The
        /// final newline of the last statement is dropped, so a body of "A;\nB;\n" gives "A;\nB;".
        /// Equal and EndsWith below rely on that.
        /// </summary>
        private static string Hook(string source, string hook)
        {
            string head = "void " + hook + "(void)\n{\n";
            int start = source.IndexOf(head) + head.Length;
            return source.Substring(start, source.IndexOf("\n}\n", start) - start);
        }

        [Fact]
        public void BuildGeneratesTheDriverCodeExportsAndModuleLibraryFromTheCurrentParameters()
        {
            string applicationId;
            var block = CreateBlock(out applicationId);
            // A null result from each UserChange asserts that the block accepted the value.
            Assert.Null(block.Value(@"ConfigParameters\ChannelType").UserChange("MultiIn"));
            Assert.Null(block.Value(PluginSection + "NibblesPerMessage").UserChange("4"));
            Assert.Null(block.Value(PluginSection + "TickPeriodTolerance").UserChange("10"));
            Assert.Null(block.Value(PluginSection + "Imax").UserChange("1.5"));
            // The stub Channel reports its address as "1,3,0" for channel 3. As the first resource
            // entry it gets index 0, which is why DS_IO_MAP below uses 0.
            block.MapChannel(3);
            block.Link(SentInPorts);
            var generator = SignalChainGeneratorAccess.GetGenerator(applicationId);

            string source = generator.Build();

            Assert.Equal("pSENT_In_1 = DsCIoFuncSentIn::create(ErrorList, pApplication);", Hook(source, "ApSimEngineOnInitIoPreRtosInit"));
            Assert.Contains("g_ResourceMap[] = { DS_IO_CH(1,3,0) };", source);
            Assert.Contains("#define SENT_IN_1_CHANNEL_1 DS_IO_MAP(g_ResourceMap, 0)", source);
            string oneTimeInit = Hook(source, "ApSimEngineOnInitIoPostRtosInit");
            Assert.Contains("fm_SENT_In_1_SentIn->bindDriver(ErrorList, pSENT_In_1);", oneTimeInit);
            Assert.Contains("pSENT_In_1->bindIoChannel(ErrorList, DsCIoChannel::getInstance(ErrorList, SENT_IN_1_CHANNEL_1), ", oneTimeInit);
            // The tolerance entered as 10 appears here as 0.1. The fuse trip level is set only
            // because the channel type was changed to MultiIn; the second test keeps the default
            // type and finds no setFuseTripLevel.
            Assert.Contains("SENT_In_1_LowPulseTics = 5;\nSENT_In_1_SyncPulseHighTics = 51;\nSENT_In_1_ZeroNibbleHighTics = 7;\n" +
                            "SENT_In_1_TickPeriodTolerance = 0.1;\nSENT_In_1_Threshold = 2.5;\n" +
                            "SENT_In_1_MeasurementPoint = DsNIoFuncSentIn::MeasurementPoint::Middle;\nSENT_In_1_TickPeriodNominal = 3E-06;\n" +
                            "pSENT_In_1->setEventGeneration(ErrorList, DsNIoFuncSentIn::EventGeneration::Enabled);\n" +
                            "pSENT_In_1->setNibblesPerMessage(ErrorList, 4);\n" +
                            "pSENT_In_1->setFuseTripLevel(ErrorList, DsNIoFuncSentIn::LogicalChannel::Default, 1.5);\n" +
                            "pSENT_In_1->setName(ErrorList, \"SENT_In_1\");", oneTimeInit);
            // Both the start hook and the run-time init write the same initial values. The vector
            // has four entries because NibblesPerMessage is 4.
            string initialValues = "pSENT_In_1->setTickPeriodInitial(ErrorList, 3E-06);\n" +
                                   "SENT_In_1_NibbleVectorInit = pSENT_In_1->getNibbleVectorInitial(ErrorList);\n" +
                                   "SENT_In_1_NibbleVectorInit[0] = 0;\nSENT_In_1_NibbleVectorInit[1] = 0;\n" +
                                   "SENT_In_1_NibbleVectorInit[2] = 0;\nSENT_In_1_NibbleVectorInit[3] = 0;\n" +
                                   "pSENT_In_1->setMessageCountInitial(ErrorList, 0);\npSENT_In_1->setDiagnosticInitial(ErrorList, 0);";
            // In the start hook, the initial values come first and are followed by the setters
            // that take the tunable variables.
            Assert.StartsWith(initialValues + "\npSENT_In_1->setLowTicks(ErrorList, SENT_In_1_LowPulseTics);\n", Hook(source, "ApSimEngineOnStartIo"));
            Assert.EndsWith("pSENT_In_1->setTickPeriodNominal(ErrorList, SENT_In_1_TickPeriodNominal);", Hook(source, "ApSimEngineOnStartIo"));
            Assert.Equal(initialValues, Hook(source, "ApSimEngineRunTimeInit"));
            // AddTransferFunction turns the target "Model/NibbleVector" into io_Model_NibbleVector
            // by replacing each character that is not a letter or digit with '_' and adding "io_".
            // The width of 4 gives the array size.
            Assert.Contains("Int8 io_Model_NibbleVector[4];", source);
            Assert.Contains("// Model/NibbleVector\nInt8* nibbleVector = pSENT_In_1->getNibbleVector(ErrorList);\n" +
                            "for (int i = 0; i < 4; i++)\n{\nio_Model_NibbleVector[i] = nibbleVector[i];\n}\n", source);
            Assert.Contains("// Model/TickPeriod\nio_Model_TickPeriod = pSENT_In_1->getTickPeriod(ErrorList);\n", source);
            Assert.Contains("// Model/MessageCount\nio_Model_MessageCount = pSENT_In_1->getMessageCount(ErrorList);\n", source);
            Assert.Contains("// Model/Diagnostics\nio_Model_Diagnostics = pSENT_In_1->getDiagnostic(ErrorList);\n", source);

            // Each export is formatted with the invariant culture as type, name, initial values
            // and range. The range prints as "min..max", so 3E-06 and 0.1 do not depend on the
            // machine's locale.
            var exports = ((VariableExportAgent)generator.Agent).Entries.Select(entry => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}",
                entry.DataType, entry.Name, string.Join(",", entry.InitialValues), entry.Range));
            Assert.Equal(new[]
            {
                "UInt32 SENT_In_1_LowPulseTics 5 4..10", "UInt32 SENT_In_1_SyncPulseHighTics 51 40..60", "UInt32 SENT_In_1_ZeroNibbleHighTics 7 5..10",
                "dsfloat SENT_In_1_TickPeriodTolerance 0.1 0..0.25", "dsfloat SENT_In_1_Threshold 2.5 0..60",
                "UInt32 SENT_In_1_MeasurementPoint 1 1..2", "dsfloat SENT_In_1_TickPeriodNominal 3E-06 3E-06..9E-05"
            }, exports);
            // The driver library is recorded only once, even though several hooks use the driver.
            Assert.Equal(new[] { "dssentindrv" }, generator.ModuleLibraries);
        }

        [Fact]
        public void BuildOfADigInBlockWithOneNibbleAndEventsOffReadsTheLinkedPortOnly()
        {
            string applicationId;
            var block = CreateBlock(out applicationId);
            Assert.Null(block.Value(PluginSection + "EventGeneration").UserChange("Off"));
            Assert.Null(block.Value(PluginSection + "NibblesPerMessage").UserChange("1"));
            block.MapChannel(2);
            block.Link("NibbleVector");

            string source = SignalChainGeneratorAccess.GetGenerator(applicationId).Build();

            Assert.Contains("pSENT_In_1->setEventGeneration(ErrorList, DsNIoFuncSentIn::EventGeneration::Disabled);", source);
            Assert.Contains("pSENT_In_1->setNibblesPerMessage(ErrorList, 1);", source);
            Assert.DoesNotContain("setFuseTripLevel", source);
            Assert.Contains("// Model/NibbleVector\nio_Model_NibbleVector = pSENT_In_1->getNibbleVector(ErrorList)[0];\n", source);
            Assert.DoesNotContain("getTickPeriod", source);
            Assert.DoesNotContain("getMessageCount", source);
            Assert.DoesNotContain("getDiagnostic(", source);
        }

        [Fact]
        public void EventDescriptionOnlyWhenEventGenerationIsOnAndTheEventPortIsLinked()
        {
            string applicationId;
            var block = CreateBlock(out applicationId);
            var eventGeneration = block.Value(PluginSection + "EventGeneration");
            var generator = SignalChainGeneratorAccess.GetGenerator(applicationId);

            // Build clears EventDescriptions at the start, so each assertion sees only the block's
            // state at that build.
            generator.Build();
            Assert.Empty(generator.EventDescriptions);

            block.Link("Event");
            generator.Build();
            var description = Assert.Single(generator.EventDescriptions);
            Assert.Equal("SentInTask", description.TaskName);
            Assert.Equal("pSENT_In_1", description.SourceName);

            // This sets Value directly rather than through UserChange, and the next build drops
            // the description even though the port stays linked.
            eventGeneration.Value = "Off";
            generator.Build();
            Assert.Empty(generator.EventDescriptions);
        }

        [Fact]
        public void BuildWarnsOfAMissingChannelAndMissingLinksAndCleansUp()
        {
            string applicationId;
            var block = CreateBlock(out applicationId);
            var generator = SignalChainGeneratorAccess.GetGenerator(applicationId);

            string source = generator.Build();

            Assert.Equal(new[]
            {
                "Warning_Model_Function_RemoveSettingsOfPortsInFunctionParameterDialog: SENT_In_1",
                "Warning_Model_Function_RemoveSettingsOfPortsInIoTechnologyDialog: SENT_In_1"
            }, generator.Messages.SubContainers.Select(message => message.ToString()));
            Assert.DoesNotContain("bindDriver", source);
            Assert.DoesNotContain("// Model/", source);
            // After a build, the block has no resource table indices left set, whether or not the
            // build had a channel.
            Assert.Null(block.ResourceTableIndices);
            Assert.All(block.SignalPorts, port => Assert.True(port.IsConnectedWithSimulatedResources));

            block.MapChannel(1);
            block.Link("TickPeriod");
            generator.Build();

            // Messages is replaced with a new container on every Build, so this sees only the
            // second build's warnings, and there are none once a channel and a link exist.
            Assert.Empty(generator.Messages.SubContainers);
            Assert.Null(block.ResourceTableIndices);
            Assert.All(block.SignalPorts, port => Assert.False(port.IsConnectedWithSimulatedResources));
        }

        [Fact]
        public void ConfigurationStatusMakesTheElectricalInterfaceAProxyAndRealAgain()
        {
            var block = CreateBlock();
            var eInterface = ((BlockExtension)block.Extension).EInterface;

            block.ChangeConfigurationStatus(ConfigurationStatus.DeactivatedInModel);
            Assert.True(eInterface.IsProxy);

            block.ChangeConfigurationStatus(ConfigurationStatus.ActivatedInModelAndProcessorSet);
            Assert.False(eInterface.IsProxy);
        }

        [Fact]
        public void DeletingTheBlockUnregistersItsExtensionFromTheGenerator()
        {
            string applicationId;
            var block = CreateBlock(out applicationId);
            var extension = (BlockExtension)block.Extension;
            var generator = SignalChainGeneratorAccess.GetGenerator(applicationId);
            Assert.Contains<IBuildParticipant>(extension, generator.BuildParticipants);
            Assert.Contains<IMakeParticipant>(extension, generator.MakeParticipants);

            block.Delete();

            Assert.Empty(generator.BuildParticipants);
            Assert.Empty(generator.MakeParticipants);
        }
    }
}
