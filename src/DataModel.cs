/*
 * Builds the backslash-separated data-model paths, and the defaults and value ranges stored under
 * them, for a SentIn function with five output ports and for its plugin configuration parameters.
 * Path wraps one string. Its + operator joins two paths with a single backslash, and implicit
 * conversions turn string literals and DataModelStrings values into Paths and Paths back into
 * strings. Root segments are static fields of DataModel, and each nested class builds its full
 * Path by joining those roots with its own Name, so every path depends on fields that must already
 * be set. Defaults are either fixed constants or delegates that read an Inventory only when they
 * are invoked.
 */
using System;

namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn
{
	/// <summary>
	/// No static constructor is declared, so the root fields below are set in textual order. A
	/// nested class runs its own initializers when it is first touched, and reading DataModel roots
	/// from there makes DataModel finish initializing first.
	/// </summary>
	internal static class DataModel
	{
		/// <summary>
		/// The wrapped string is assigned only by a constructor. Joining two Paths returns a new
		/// Path and leaves both operands unchanged.
		/// </summary>
		internal class Path
		{
			/// <summary>
			/// Can hold null when a Path is created from a null string; the conversion back to
			/// string then returns that null.
			/// </summary>
			private string str;

			public Path(string str)
			{
				this.str = str;
			}

			/// <summary>
			/// A Path built without an argument holds ".", so joining it in front of "Name" gives
			/// ".\Name".
			/// </summary>
			public Path()
			{
				str = ".";
			}

			/// <summary>
			/// Lets string literals such as "UserRange" be assigned to Path fields, and turns the
			/// string built by operator + back into a Path. A null string gives a Path object that
			/// holds null, not a null reference.
			/// </summary>
			public static implicit operator DataModel.Path(string str)
			{
				return new DataModel.Path(str);
			}

			/// <summary>
			/// Dereferences path without a check, so converting a null Path reference throws
			/// NullReferenceException instead of returning null.
			/// </summary>
			public static implicit operator string(DataModel.Path path)
			{
				return path.str;
			}

			/// <summary>
			/// Builds a string and relies on the implicit operator to wrap it as a new Path. Since
			/// + is left-associative, a chain of n operands gets n-1 separators: "UserRange" +
			/// "UserMinimumValue" gives "UserRange\UserMinimumValue". Both operands must be
			/// non-null references. A Path holding a null string adds nothing, but its separator
			/// stays, so null joined with "X" gives "\X". Separators are never trimmed, so a
			/// segment already ending in a backslash yields a doubled one.
			/// </summary>
			public static Path operator +(Path a, Path b)
			{
				return a.str + "\\" + b.str;
			}
		}

		/// <summary>
		/// The root segments come from DataModelStrings and are joined at the front or middle of
		/// almost every path below. A change here moves every nested path built from them.
		/// </summary>
		internal static readonly DataModel.Path ConfigParameters = PluginIOFunctionLibrary.DataModelStrings.ConfigParameters;

		internal static readonly DataModel.Path Functions = PluginIOFunctionLibrary.DataModelStrings.Functions;

		internal static readonly DataModel.Path InnerPorts = PluginIOFunctionLibrary.DataModelStrings.InnerPorts;

		/// <summary>
		/// These literal segments are shared by all port classes. UserRange is an extra level that
		/// only the UserMin and UserMax paths insert before their Name.
		/// </summary>
		internal static readonly DataModel.Path UserRange = "UserRange";

		internal static readonly DataModel.Path InitialValue = "InitialValue";

		internal static readonly DataModel.Path TerminationValue = "TerminationValue";

		internal static readonly DataModel.Path UserMinValue = "UserMinimumValue";

		internal static readonly DataModel.Path UserMaxValue = "UserMaximumValue";

		internal static readonly DataModel.Path AbsoluteMinValue = "AbsoluteMin";

		internal static readonly DataModel.Path AbsoluteMaxValue = "AbsoluteMax";

		internal static readonly DataModel.Path PluginSection = PluginIOFunctionLibrary.DataModelStrings.PluginSection;

		internal static readonly DataModel.Path PortReadOnlyParameters = "PortReadOnlyParameters";

		/// <summary>
		/// Used only as the first half of the NibbleVector Replace name.
		/// </summary>
		internal static readonly DataModel.Path TAConfiguration = PluginIOFunctionLibrary.DataModelStrings.TA_Configuration;

		internal static readonly DataModel.Path ReplaceValue = "ReplaceValue";

		/// <summary>
		/// Name is the last segment and Path the full location under ConfigParameters. Path must
		/// stay declared after Name: static fields initialize in textual order, and a still-null
		/// Name would make operator + throw on b.str. Every Name/Path pair in this file depends on
		/// the same order.
		/// </summary>
		internal static class CP_InitMode
		{
			internal static readonly DataModel.Path Name = PluginIOFunctionLibrary.DataModelStrings.InitializationMode;

			internal static readonly DataModel.Path Path = ConfigParameters + Name;
		}

		internal static class CP_TerminationOutputMode
		{
			internal static readonly DataModel.Path Name = PluginIOFunctionLibrary.DataModelStrings.TerminationOutputMode;

			internal static readonly DataModel.Path Path = ConfigParameters + Name;
		}

		internal static class CP_UserRangeChecking
		{
			internal static readonly DataModel.Path Name = PluginIOFunctionLibrary.DataModelStrings.UserRangeChecking;

			internal static readonly DataModel.Path Path = ConfigParameters + Name;
		}

		/// <summary>
		/// Rooted under DataModelStrings.Properties rather than ConfigParameters, so it does not
		/// share the configuration parameter prefix.
		/// </summary>
		internal static class P_FunctionBlockName
		{
			internal static readonly DataModel.Path Name = "FunctionBlockName";

			internal static readonly DataModel.Path Path = PluginIOFunctionLibrary.DataModelStrings.Properties + Name;
		}

		internal static class CP_CustomName
		{
			internal static readonly DataModel.Path Name = "CustomName";

			internal static readonly DataModel.Path Path = ConfigParameters + Name;
		}

		/// <summary>
		/// Path equals Functions\SentIn. The port value paths below rebuild that prefix from
		/// Functions and Name instead of reading this field, so changing Path alone would not move
		/// them.
		/// </summary>
		internal static class F_SentIn
		{
			internal static readonly DataModel.Path Name = "SentIn";

			internal static readonly DataModel.Path Path = Functions + Name;

			/// <summary>
			/// BasePath places the port under InnerPorts. Each value class below appends it, then
			/// ConfigParameters and its own Name, to Functions\SentIn.
			/// </summary>
			internal static class FP_TickPeriod
			{
				internal static readonly DataModel.Path Name = "TickPeriod";

				/// <summary>
				/// The fully qualified DataModel.F_SentIn.FP_TickPeriod.Name is the same field as
				/// the Name just above, and it must be initialized before this line runs.
				/// </summary>
				internal static readonly DataModel.Path BasePath = InnerPorts + DataModel.F_SentIn.FP_TickPeriod.Name;

				/// <summary>
				/// All five port classes under F_SentIn declare the Out direction.
				/// </summary>
				internal static readonly PluginIOFunctionLibrary.SignalFlowDirection SignalFlowDirection = PluginIOFunctionLibrary.SignalFlowDirection.Out;

				internal static readonly string Unit = "s";

				internal static readonly string DataType = "dsfloat";

				/// <summary>
				/// The five port classes under F_SentIn take SortingValue 0 through 4 in
				/// declaration order: TickPeriod 0, NibbleVector 1, MessageCount 2, Diagnostics 3,
				/// Event 4.
				/// </summary>
				internal static readonly int SortingValue = 0;

				internal static class Initial
				{
					internal static readonly DataModel.Path Name = DataModel.InitialValue;

					/// <summary>
					/// A delegate rather than a number, so the value comes from whichever Inventory
					/// is passed at call time. Initial and Stop both read TickPeriodDefault.
					/// </summary>
					internal static readonly Func<Inventory, double> Default = (Inventory inventory) => inventory.TickPeriodDefault;

					/// <summary>
					/// Traced: Functions + "SentIn" + (InnerPorts\TickPeriod) + ConfigParameters +
					/// "InitialValue" gives
					/// Functions\SentIn\InnerPorts\TickPeriod\ConfigParameters\InitialValue. Here
					/// the three root segments stand for their DataModelStrings values, and
					/// BasePath already carries one separator of its own.
					/// </summary>
					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + Name;
				}

				internal static class Stop
				{
					internal static readonly DataModel.Path Name = DataModel.TerminationValue;

					internal static readonly Func<Inventory, double> Default = (Inventory inventory) => inventory.TickPeriodDefault;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class UserMin
				{
					internal static readonly DataModel.Path Name = DataModel.UserMinValue;

					/// <summary>
					/// UserMin and UserMax carry no default. Their path gains the UserRange level,
					/// ending in ...\ConfigParameters\UserRange\UserMinimumValue.
					/// </summary>
					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class UserMax
				{
					internal static readonly DataModel.Path Name = DataModel.UserMaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class AbsoluteMin
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMinValue;

					/// <summary>
					/// The absolute bounds come from the Inventory's TickPeriodMin and
					/// TickPeriodMax, read on each call.
					/// </summary>
					internal static readonly Func<Inventory, double> Default = (Inventory inventory) => inventory.TickPeriodMin;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class AbsoluteMax
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMaxValue;

					internal static readonly Func<Inventory, double> Default = (Inventory inventory) => inventory.TickPeriodMax;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_TickPeriod.BasePath + DataModel.ConfigParameters + Name;
				}
			}

			/// <summary>
			/// Same layout as FP_TickPeriod, with an Int8 data type and int-returning delegates. It
			/// is the only port class here that also has a Replace value.
			/// </summary>
			internal class FP_NibbleVector
			{
				internal static readonly DataModel.Path Name = "NibbleVector";

				internal static readonly DataModel.Path BasePath = InnerPorts + Name;

				internal static readonly PluginIOFunctionLibrary.SignalFlowDirection SignalFlowDirection = PluginIOFunctionLibrary.SignalFlowDirection.Out;

				internal static readonly string Unit = "";

				internal static readonly string DataType = "Int8";

				internal static readonly int SortingValue = 1;

				internal class Initial
				{
					internal static readonly DataModel.Path Name = DataModel.InitialValue;

					/// <summary>
					/// Initial, Stop and Replace all default to the Inventory's NibbleValueDefault.
					/// </summary>
					internal static readonly Func<Inventory, int> Default = (Inventory inventory) => inventory.NibbleValueDefault;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class Stop
				{
					internal static readonly DataModel.Path Name = DataModel.TerminationValue;

					internal static readonly Func<Inventory, int> Default = (Inventory inventory) => inventory.NibbleValueDefault;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class Replace
				{
					/// <summary>
					/// Name is itself two segments, TAConfiguration\ReplaceValue, so Path ends in
					/// ...\NibbleVector\ConfigParameters\TAConfiguration\ReplaceValue, one level
					/// deeper than Initial or Stop.
					/// </summary>
					internal static readonly DataModel.Path Name = DataModel.TAConfiguration + DataModel.ReplaceValue;

					internal static readonly Func<Inventory, int> Default = (Inventory inventory) => inventory.NibbleValueDefault;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class UserMin
				{
					internal static readonly DataModel.Path Name = DataModel.UserMinValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class UserMax
				{
					internal static readonly DataModel.Path Name = DataModel.UserMaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class AbsoluteMin
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMinValue;

					/// <summary>
					/// Absolute bounds are taken from NibbleValueMin and NibbleValueMax of the
					/// Inventory passed in.
					/// </summary>
					internal static readonly Func<Inventory, int> Default = (Inventory inventory) => inventory.NibbleValueMin;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class AbsoluteMax
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMaxValue;

					internal static readonly Func<Inventory, int> Default = (Inventory inventory) => inventory.NibbleValueMax;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_NibbleVector.BasePath + DataModel.ConfigParameters + Name;
				}
			}

			/// <summary>
			/// Every default in this port is a fixed uint constant, so none of them needs an
			/// Inventory.
			/// </summary>
			internal static class FP_MessageCount
			{
				internal static readonly DataModel.Path Name = "MessageCount";

				internal static readonly DataModel.Path BasePath = InnerPorts + Name;

				internal static readonly PluginIOFunctionLibrary.SignalFlowDirection SignalFlowDirection = PluginIOFunctionLibrary.SignalFlowDirection.Out;

				internal static readonly string Unit = "";

				internal static readonly string DataType = "UInt32";

				internal static readonly int SortingValue = 2;

				internal static class Initial
				{
					internal static readonly DataModel.Path Name = DataModel.InitialValue;

					/// <summary>
					/// Both Initial and Stop start from 0.
					/// </summary>
					internal static readonly uint Default = 0u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + Name;
				}

				internal static class Stop
				{
					internal static readonly DataModel.Path Name = DataModel.TerminationValue;

					internal static readonly uint Default = 0u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class UserMin
				{
					internal static readonly DataModel.Path Name = DataModel.UserMinValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class UserMax
				{
					internal static readonly DataModel.Path Name = DataModel.UserMaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class AbsoluteMin
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMinValue;

					/// <summary>
					/// Together with AbsoluteMax below, this spans the whole uint range, 0 to
					/// 4294967295, so every UInt32 value lies inside the absolute bounds.
					/// </summary>
					internal static readonly uint Default = uint.MinValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class AbsoluteMax
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMaxValue;

					internal static readonly uint Default = uint.MaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_MessageCount.BasePath + DataModel.ConfigParameters + Name;
				}
			}

			internal static class FP_Diagnostics
			{
				/// <summary>
				/// Each named problem owns one bit, from 1 through 32, so several can be reported
				/// at once by OR. For example, TooFewNibbles | SyncPulseTooShort gives 2 + 16 = 18.
				/// All = 63 is the sum of the six bits, and Default = 0 means no bit is set.
				/// </summary>
				[Flags]
				internal enum Type
				{
					Default = 0,
					TooManyNibbles = 1,
					TooFewNibbles = 2,
					NibbleValueOutOfRange = 4,
					SyncPulseTooLong = 8,
					SyncPulseTooShort = 16,
					SyncPulseDifference = 32,
					All = 63
				}

				internal static readonly DataModel.Path Name = "Diagnostics";

				internal static readonly DataModel.Path BasePath = InnerPorts + Name;

				internal static readonly PluginIOFunctionLibrary.SignalFlowDirection SignalFlowDirection = PluginIOFunctionLibrary.SignalFlowDirection.Out;

				internal static readonly string Unit = "";

				/// <summary>
				/// The enum is int-backed and its values run from 0 to 63, so they fit the UInt32
				/// port type.
				/// </summary>
				internal static readonly string DataType = "UInt32";

				internal static readonly int SortingValue = 3;

				internal static class Initial
				{
					internal static readonly DataModel.Path Name = DataModel.InitialValue;

					/// <summary>
					/// Both Initial and Stop default to no flags set.
					/// </summary>
					internal static readonly DataModel.F_SentIn.FP_Diagnostics.Type Default = DataModel.F_SentIn.FP_Diagnostics.Type.Default;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + Name;
				}

				internal static class Stop
				{
					internal static readonly DataModel.Path Name = DataModel.TerminationValue;

					internal static readonly DataModel.F_SentIn.FP_Diagnostics.Type Default = DataModel.F_SentIn.FP_Diagnostics.Type.Default;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class UserMin
				{
					internal static readonly DataModel.Path Name = DataModel.UserMinValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class UserMax
				{
					internal static readonly DataModel.Path Name = DataModel.UserMaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class AbsoluteMin
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMinValue;

					internal static readonly DataModel.F_SentIn.FP_Diagnostics.Type Default = DataModel.F_SentIn.FP_Diagnostics.Type.Default;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class AbsoluteMax
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMaxValue;

					/// <summary>
					/// With AbsoluteMin at Default, the absolute range is 0 to 63, which covers
					/// every combination of the six flags.
					/// </summary>
					internal static readonly DataModel.F_SentIn.FP_Diagnostics.Type Default = DataModel.F_SentIn.FP_Diagnostics.Type.All;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Diagnostics.BasePath + DataModel.ConfigParameters + Name;
				}
			}

			/// <summary>
			/// Unit and DataType are both empty strings here. Its defaults are fixed uint constants
			/// rather than Inventory delegates.
			/// </summary>
			internal static class FP_Event
			{
				internal static readonly DataModel.Path Name = "Event";

				internal static readonly DataModel.Path BasePath = InnerPorts + Name;

				internal static readonly PluginIOFunctionLibrary.SignalFlowDirection SignalFlowDirection = PluginIOFunctionLibrary.SignalFlowDirection.Out;

				internal static readonly string Unit = "";

				internal static readonly string DataType = "";

				internal static readonly int SortingValue = 4;

				internal static class Initial
				{
					internal static readonly DataModel.Path Name = DataModel.InitialValue;

					internal static readonly uint Default = 0u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + Name;
				}

				internal static class Stop
				{
					internal static readonly DataModel.Path Name = DataModel.TerminationValue;

					internal static readonly uint Default = 0u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class UserMin
				{
					internal static readonly DataModel.Path Name = DataModel.UserMinValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class UserMax
				{
					internal static readonly DataModel.Path Name = DataModel.UserMaxValue;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + DataModel.UserRange + Name;
				}

				internal class AbsoluteMin
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMinValue;

					internal static readonly uint Default = 0u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + Name;
				}

				internal class AbsoluteMax
				{
					internal static readonly DataModel.Path Name = DataModel.AbsoluteMaxValue;

					/// <summary>
					/// The absolute range is 0 to 255, and Initial and Stop both sit at its lower
					/// end.
					/// </summary>
					internal static readonly uint Default = 255u;

					internal static readonly DataModel.Path Path = DataModel.Functions + DataModel.F_SentIn.Name + DataModel.F_SentIn.FP_Event.BasePath + DataModel.ConfigParameters + Name;
				}
			}
		}

		/// <summary>
		/// A separate function located at Functions\SentInEvent. Its FP_Event.Name is a plain
		/// string rather than a Path, and no port value paths are built under it.
		/// </summary>
		internal static class F_SentInEvent
		{
			internal static readonly DataModel.Path Name = "SentInEvent";

			internal static readonly DataModel.Path Path = Functions + Name;

			internal static class FP_Event
			{
				internal static readonly string Name = "Event";
			}
		}

		/// <summary>
		/// ConfigParameterPath is the location relative to ConfigParameters,
		/// PluginSection\NibblesPerMessage, and Path the full one,
		/// ConfigParameters\PluginSection\NibblesPerMessage. The default and both bounds come from
		/// the Inventory when the delegates run. The CP classes that follow share this shape.
		/// </summary>
		internal static class CP_NibblesPerMessage
		{
			internal static readonly DataModel.Path Name = "NibblesPerMessage";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			internal static readonly Func<Inventory, int> DefaultValue = (Inventory inventory) => inventory.NibblesPerMessageDefault;

			internal static readonly Func<Inventory, int> MinRange = (Inventory inventory) => inventory.NibblesPerMessageMin;

			internal static readonly Func<Inventory, int> MaxRange = (Inventory inventory) => inventory.NibblesPerMessageMax;
		}

		internal static class CP_EventGeneration
		{
			internal static readonly DataModel.Path Name = "EventGeneration";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			/// <summary>
			/// A fixed default with no range, since the value is a two-state switch.
			/// </summary>
			internal static readonly PluginIOFunctionLibrary.BinarySwitch DefaultValue = PluginIOFunctionLibrary.BinarySwitch.On;
		}

		internal static class CP_Threshold
		{
			internal static readonly DataModel.Path Name = "Threshold";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			/// <summary>
			/// The default is a fixed 2.5 in volts, while both bounds are read from the Inventory's
			/// VoltageMin and VoltageMax.
			/// </summary>
			internal static readonly double DefaultValue = 2.5;

			internal static readonly Func<Inventory, double> MinRange = (Inventory inventory) => inventory.VoltageMin;

			internal static readonly Func<Inventory, double> MaxRange = (Inventory inventory) => inventory.VoltageMax;

			internal static readonly string Unit = "V";

			internal static readonly string DataType = "dsfloat";
		}

		internal static class CP_MeasurementPoint
		{
			internal static readonly DataModel.Path Name = "MeasurementPoint";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			internal static readonly string DataType = "UInt32";

			/// <summary>
			/// Declared with a UInt32 data type, while its default is the MeasurementPoint enum
			/// value Middle.
			/// </summary>
			internal static readonly PluginIOFunctionLibrary.MeasurementPoint DefaultValue = PluginIOFunctionLibrary.MeasurementPoint.Middle;
		}

		internal static class CP_LowPulseTicks
		{
			internal static readonly DataModel.Path Name = "LowPulseTicks";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			/// <summary>
			/// Default, minimum and maximum are all read from the Inventory as int, although the
			/// declared data type is UInt32.
			/// </summary>
			internal static readonly Func<Inventory, int> DefaultValue = (Inventory inventory) => inventory.LowTicksDefault;

			internal static readonly Func<Inventory, int> MinRange = (Inventory inventory) => inventory.LowTicksMin;

			internal static readonly Func<Inventory, int> MaxRange = (Inventory inventory) => inventory.LowTicksMax;

			internal static readonly string Unit = "Ticks";

			internal static readonly string DataType = "UInt32";
		}

		internal static class CP_SynchronisationPulseHighTicks
		{
			internal static readonly DataModel.Path Name = "SynchronisationPulseHighTicks";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			/// <summary>
			/// Same pattern as LowPulseTicks, drawing on the HighTicksSync values of the Inventory.
			/// </summary>
			internal static readonly Func<Inventory, int> DefaultValue = (Inventory inventory) => inventory.HighTicksSyncDefault;

			internal static readonly Func<Inventory, int> MinRange = (Inventory inventory) => inventory.HighTicksSyncMin;

			internal static readonly Func<Inventory, int> MaxRange = (Inventory inventory) => inventory.HighTicksSyncMax;

			internal static readonly string Unit = "Ticks";

			internal static readonly string DataType = "UInt32";
		}

		internal static class CP_ZeroNibbleHighTicks
		{
			internal static readonly DataModel.Path Name = "ZeroNibbleHighTicks";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			/// <summary>
			/// Same pattern again, drawing on the ZeroTicks values of the Inventory.
			/// </summary>
			internal static readonly Func<Inventory, int> DefaultValue = (Inventory inventory) => inventory.ZeroTicksDefault;

			internal static readonly Func<Inventory, int> MinRange = (Inventory inventory) => inventory.ZeroTicksMin;

			internal static readonly Func<Inventory, int> MaxRange = (Inventory inventory) => inventory.ZeroTicksMax;

			internal static readonly string Unit = "Ticks";

			internal static readonly string DataType = "UInt32";
		}

		internal static class CP_TickPeriodTolerance
		{
			internal static readonly DataModel.Path Name = "TickPeriodTolerance";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			internal static readonly Func<Inventory, double> DefaultValue = (Inventory inventory) => inventory.TickPeriodToleranceDefault;

			internal static readonly Func<Inventory, double> MinRange = (Inventory inventory) => inventory.TickPeriodToleranceMin;

			internal static readonly Func<Inventory, double> MaxRange = (Inventory inventory) => inventory.TickPeriodToleranceMax;

			/// <summary>
			/// Expressed in percent, unlike the tick and second units of the neighbouring
			/// parameters.
			/// </summary>
			internal static readonly string Unit = "%";

			internal static readonly string DataType = "dsfloat";
		}

		internal static class CP_NominalTickPeriod
		{
			internal static readonly DataModel.Path Name = "NominalTickPeriod";

			internal static readonly DataModel.Path ConfigParameterPath = DataModel.PluginSection + Name;

			internal static readonly DataModel.Path Path = ConfigParameters + ConfigParameterPath;

			internal static readonly Func<Inventory, double> DefaultValue = (Inventory inventory) => inventory.NominalTickPeriodDefault;

			internal static readonly Func<Inventory, double> MinRange = (Inventory inventory) => inventory.NominalTickPeriodMin;

			internal static readonly Func<Inventory, double> MaxRange = (Inventory inventory) => inventory.NominalTickPeriodMax;

			/// <summary>
			/// Stated in seconds, the same unit the TickPeriod port declares.
			/// </summary>
			internal static readonly string Unit = "s";

			internal static readonly string DataType = "dsfloat";
		}

		/// <summary>
		/// Path is joined directly as ConfigParameters\PluginSection\Imax, which has the same shape
		/// as the other CP Paths. There is no separate ConfigParameterPath field, and no default or
		/// range is defined here.
		/// </summary>
		internal static class CP_MaximumCurrent
		{
			internal static readonly DataModel.Path Name = "Imax";

			internal static readonly DataModel.Path Path = ConfigParameters + PluginSection + Name;
		}
	}
}
