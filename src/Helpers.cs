using System.Globalization;

namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn
{
    internal static class Helpers
    {
        internal static T[] CreateNewArrayAndCopyOldValues<T>(T[] oldArray, int newSize, T defaultValue)
        {
            if (oldArray.Length == newSize)
            {
                return oldArray;
            }
            T[] newArray = new T[newSize];
            for (int i = 0; i < newSize; i++)
            {
                newArray[i] = (i < (int)oldArray.Length ? oldArray[i] : defaultValue);
            }
            return newArray;
        }

        internal static void ResizeArrayWidth<T>(IWorkingValue val, int newSize, T defaultValue)
        {
            bool enabled = val.Enabled;
            bool readOnly = val.ReadOnly;
            T[] value = (T[])val.Value;
            if ((int)value.Length == newSize)
            {
                return;
            }
            val.Enabled = true;
            val.ReadOnly = false;
            val.Value = CreateNewArrayAndCopyOldValues<T>(value, newSize, defaultValue);
            val.ReadOnly = readOnly;
            val.Enabled = enabled;
        }

        internal static torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock GetFunctionBlock(this IWorkingValue val)
        {
            IWorkingNode root = (IWorkingNode)((IWorkingElement)val).Root;
            IConsistentNode consistentElement = (IConsistentNode)((IWorkingElement)root).ConsistentElement;
            return (torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock)((System.Collections.Generic.IDictionary<string, object>)((IConsistentElement)consistentElement).Tags)[torneTec.HostCoreServer.PluginIOFunctionLibrary.DataModelStrings.FunctionBlockTag];
        }

        internal static torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionSignal GetFunctionSignal(torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock parentBlock, DataModel.Path functionSignalName, DataModel.Path parentFunctionName)
        {
            string portIdPrefix = string.Concat(new string[] { parentBlock.Parent.Id.typeName, ".", ((torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginBlockStructureElement)parentBlock).Name, ".", (string)parentFunctionName, "." });
            torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionSignal functionPort = parentBlock.GetFunctionPort(string.Concat(portIdPrefix, (string)functionSignalName)) as torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionSignal;
            return functionPort;
        }

        internal static torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionEventPort GetEventPort(torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock parentBlock, DataModel.Path functionSignalName, DataModel.Path parentFunctionName)
        {
            torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunction subElement = (torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunction)((torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginBlockStructureElement)parentBlock).GetSubElement((string)parentFunctionName);
            if (subElement != null)
            {
                return (torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionEventPort)subElement.GetFunctionPort((string)functionSignalName);
            }
            return null;
        }

        internal static IConsistentValue GetValue(torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock block, DataModel.Path dataModelPath)
        {
            IConsistentValue value = ((torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginBlockStructureElement)block).RootNode.GetValue((string)dataModelPath);
            return value;
        }

        internal static void ApplyValue<T>(this torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock block, string dataModelPath, System.Action<T> action)
        {
            IConsistentValue value;
            if (((torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginBlockStructureElement)block).RootNode.TryGetValue(dataModelPath, out value))
            {
                action.Invoke((T)value.Value);
            }
        }

        internal static bool CheckValue<T>(this torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginFunctionBlock block, string path, System.Predicate<T> predicate)
        {
            IConsistentValue value;
            if (!((torneTec.HostCoreServer.PluginIOFunctionLibrary.IPluginBlockStructureElement)block).RootNode.TryGetValue(path, out value))
            {
                return false;
            }
            return predicate.Invoke((T)value.Value);
        }

        internal static string ToCode(this System.IConvertible value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static IWorkingValue GetValue(IWorkingElement siblingElement, DataModel.Path dataModelPath)
        {
            IWorkingNode root = (IWorkingNode)siblingElement.Root;
            IWorkingValue value = root.GetValue((string)dataModelPath);
            return value;
        }
    }
}
