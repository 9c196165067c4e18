using torneTec.HostCoreServer.IOFunctionLibrary.HilSystem;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;
using HwLibAccess = torneTec.HostCoreServer.IOFunctionLibrary.HilSystem.HwLibAccess;
using MathHelper = torneTec.HostCoreServer.PluginIOFunctionLibrary.MathHelper;

namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn
{
    /// <summary>
    /// Limits and defaults of one channel type. Every getter reads from ChannelType on each call,
    /// so nothing is cached.
    /// </summary>
    public class Inventory
    {
        internal Inventory(string channelType)
        {
            // The channel type name is resolved once. A different channel needs a new Inventory.
            this.ChannelType = HwLibAccess.GetChannelType(channelType);
        }

        public torneTec.HostCoreServer.HwResourceManagement.ChannelType ChannelType { get; private set; }

        private double GetDouble(string key)
        {
            return System.Convert.ToDouble(this.ChannelType.GetPropertyValue(key));
        }

        private int GetInt(string key)
        {
            // Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5 becomes
            // 2. Values outside the int range throw.
            return System.Convert.ToInt32(this.ChannelType.GetPropertyValue(key));
        }

        private static double ConvertToDouble(object value, int digits, RoundTreatment rt)
        {
            return MathHelper.RoundValue(System.Convert.ToDouble(value), digits, rt);
        }

        private static double ConvertToDoubleMax(object value)
        {
            return ConvertToDouble(value, 3, RoundTreatment.RT_UP);
        }

        private static double ConvertToDoubleMin(object value)
        {
            return ConvertToDouble(value, 3, RoundTreatment.RT_DOWN);
        }

        private static double ConvertToDouble(object value, RoundTreatment rt)
        {
            return ConvertToDouble(value, 3, rt);
        }

        /// <summary>
        /// Gets the minimum (no tolerance) SENT tick period of the smart channel.
        /// </summary>
        public double NominalTickPeriodMin
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodNominalMin); }
        }

        /// <summary>
        /// Gets the maximum (no tolerance) SENT tick period of the smart channel.
        /// </summary>
        public double NominalTickPeriodMax
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodNominalMax); }
        }

        /// <summary>
        /// Gets the nominal (default) SENT tick period of the smart channel.
        /// </summary>
        public double NominalTickPeriodDefault
        {
            // Reads the same key as TickPeriodDefault, so both properties always agree.
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodDefault); }
        }

        /// <summary>
        /// Gets the nominal SENT tick period tolerance (default).
        /// </summary>
        public double TickPeriodToleranceDefault
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodToleranceDefault); }
        }

        /// <summary>
        /// Gets the nominal tick period tolerance tolerance (min).
        /// </summary>
        public double TickPeriodToleranceMin
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodToleranceMin); }
        }

        /// <summary>
        /// Gets the nominal tick period tolerance tolerance (max).
        /// </summary>
        public double TickPeriodToleranceMax
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodToleranceMax); }
        }

        /// <summary>
        /// Gets the SENT Nibbles Per Message (default)
        /// </summary>
        public int NibblesPerMessageDefault
        {
            get { return this.GetInt(PropertyKeys.SentIn_NibblesPerMessageDefault); }
        }

        /// <summary>
        /// Gets the SENT Nibbles Per Message (min)
        /// </summary>
        public int NibblesPerMessageMin
        {
            get { return this.GetInt(PropertyKeys.SentIn_NibblesPerMessageMin); }
        }

        /// <summary>
        /// Gets the SENT Nibbles Per Message (max)
        /// </summary>
        public int NibblesPerMessageMax
        {
            get { return this.GetInt(PropertyKeys.SentIn_NibblesPerMessageMax); }
        }

        /// <summary>
        /// Gets the SENT Low Ticks (default)
        /// </summary>
        public int LowTicksDefault
        {
            get { return this.GetInt(PropertyKeys.SentIn_LowTickDefault); }
        }

        /// <summary>
        /// Gets the SENT Low Ticks (min)
        /// </summary>
        public int LowTicksMin
        {
            get { return this.GetInt(PropertyKeys.SentIn_LowTicksMin); }
        }

        /// <summary>
        /// Gets the SENT Low Ticks (max)
        /// </summary>
        public int LowTicksMax
        {
            get { return this.GetInt(PropertyKeys.SentIn_LowTicksMax); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Sync Pulse (default)
        /// </summary>
        public int HighTicksSyncDefault
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksSyncDefault); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Sync Pulse (min)
        /// </summary>
        public int HighTicksSyncMin
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksSyncMin); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Sync Pulse (max)
        /// </summary>
        public int HighTicksSyncMax
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksSyncMax); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Zero Nibble (default)
        /// </summary>
        public int ZeroTicksDefault
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksZeroNibbleDefault); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Zero Nibble (min)
        /// </summary>
        public int ZeroTicksMin
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksZeroNibbleMin); }
        }

        /// <summary>
        /// Gets the SENT High Ticks for Zero Nibble (max)
        /// </summary>
        public int ZeroTicksMax
        {
            get { return this.GetInt(PropertyKeys.SentIn_HighTicksZeroNibbleMax); }
        }

        /// <summary>
        /// Gets the SENT input voltage (min)
        /// </summary>
        public double VoltageMin
        {
            // Voltage limits come from the digital-input keys, not from the SENT keys.
            get { return this.GetDouble(PropertyKeys.DigIn_UMin); }
        }

        /// <summary>
        /// Gets the SENT input voltage (max)
        /// </summary>
        public double VoltageMax
        {
            get { return this.GetDouble(PropertyKeys.DigIn_UMax); }
        }

        /// <summary>
        /// Gets the SENT input current (min)
        /// </summary>
        public double CurrentMin
        {
            // A fixed lower bound that is not read from the channel. Paired with CurrentMax, it
            // gives the MaximumCurrent range.
            get { return 0.0; }
        }

        /// <summary>
        /// Gets the SENT input current (max)
        /// </summary>
        public double CurrentMax
        {
            // The upper current bound is the board's protection current.
            get { return this.GetDouble(PropertyKeys.BoardProperties_ProtectionCurrent); }
        }

        /// <summary>
        /// Gets the SENT Tick Period (min)
        /// </summary>
        public double TickPeriodMin
        {
            // Uses its own keys, separate from NominalTickPeriodMin and NominalTickPeriodMax.
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodMin); }
        }

        /// <summary>
        /// Gets the SENT Tick Period (max)
        /// </summary>
        public double TickPeriodMax
        {
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodMax); }
        }

        /// <summary>
        /// Gets the SENT Tick Period (default)
        /// </summary>
        public double TickPeriodDefault
        {
            // Shares its key with NominalTickPeriodDefault.
            get { return this.GetDouble(PropertyKeys.SentIn_TickPeriodDefault); }
        }

        /// <summary>
        /// Gets the SENT Nibble value (min)
        /// </summary>
        public int NibbleValueMin
        {
            // Bounds for a single nibble entry, used when building the nibble vector signal.
            get { return this.GetInt(PropertyKeys.SentIn_NibbleValueMin); }
        }

        /// <summary>
        /// Gets the SENT Nibble value (max)
        /// </summary>
        public int NibbleValueMax
        {
            get { return this.GetInt(PropertyKeys.SentIn_NibbleValueMax); }
        }

        /// <summary>
        /// Gets the SENT Nibble value (default)
        /// </summary>
        public int NibbleValueDefault
        {
            get { return this.GetInt(PropertyKeys.SentIn_NibbleValueDefault); }
        }
    }
}
