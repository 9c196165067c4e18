/*
 * Static helpers for the SentIn function code. They resize array-valued working values while
 * keeping their contents and flags, find the function block behind a working value through the
 * tags of its root's consistent element, locate signal and event ports, read or test consistent
 * values by path, and format values with the invariant culture. ResizeArrayWidth builds its new
 * array through CreateNewArrayAndCopyOldValues, and ApplyValue and CheckValue skip paths that do
 * not exist.
 */
using System.Globalization;
using torneTec.HostCoreServer.PluginIOFunctionLibrary;

namespace torneTec.HostCoreServer.IOFunctionLibrary.TypeASentIn
{
    internal static class Helpers
    {
        /// <summary>
        /// Returns the same instance when the size already matches. Otherwise it truncates or pads
        /// with defaultValue: [1,2,3] resized to 5 with 0 gives [1,2,3,0,0], and resized to 2 gives
        /// [1,2].
        /// </summary>
        internal static T[] CreateNewArrayAndCopyOldValues<T>(T[] oldArray, int newSize, T defaultValue)
        {
            if (oldArray.Length == newSize)
            {
                return oldArray;
            }
            T[] newArray = new T[newSize];
            for (int i = 0; i < newSize; i++)
            {
                newArray[i] = (i < oldArray.Length ? oldArray[i] : defaultValue);
            }
            return newArray;
        }

        internal static void ResizeArrayWidth<T>(IWorkingValue val, int newSize, T defaultValue)
        {
            bool enabled = val.Enabled;
            bool readOnly = val.ReadOnly;
            T[] value = (T[])val.Value;
            // When the length already matches, nothing is written and the flags stay untouched.
            if (value.Length == newSize)
            {
                return;
            }
            // The value is made enabled and writable for the moment so the assignment is accepted,
            // then the saved flags are restored.
            val.Enabled = true;
            val.ReadOnly = false;
            val.Value = CreateNewArrayAndCopyOldValues<T>(value, newSize, defaultValue);
            val.ReadOnly = readOnly;
            val.Enabled = enabled;
        }

        internal static IPluginFunctionBlock GetFunctionBlock(this IWorkingValue val)
        {
            // These are direct casts, so a root or consistent element of another type throws.
            IWorkingNode root = (IWorkingNode)val.Root;
            IConsistentNode consistentElement = (IConsistentNode)root.ConsistentElement;
            return (IPluginFunctionBlock)consistentElement.Tags[DataModelStrings.FunctionBlockTag];
        }

        internal static IPluginFunctionSignal GetFunctionSignal(IPluginFunctionBlock parentBlock, DataModel.Path functionSignalName, DataModel.Path parentFunctionName)
        {
            // The port id has the form "<typeName>.<blockName>.<functionName>.<signalName>". The
            // `as` cast yields null when the port is not a signal.
            string portIdPrefix = string.Concat(new string[] { parentBlock.Parent.Id.typeName, ".", parentBlock.Name, ".", parentFunctionName, "." });
            return parentBlock.GetFunctionPort(string.Concat(portIdPrefix, functionSignalName)) as IPluginFunctionSignal;
        }

        internal static IPluginFunctionEventPort GetEventPort(IPluginFunctionBlock parentBlock, DataModel.Path functionSignalName, DataModel.Path parentFunctionName)
        {
            // Returns null when no sub-element has that name. A port of another type throws on the
            // direct cast.
            IPluginFunction subElement = (IPluginFunction)parentBlock.GetSubElement(parentFunctionName);
            if (subElement != null)
            {
                return (IPluginFunctionEventPort)subElement.GetFunctionPort(functionSignalName);
            }
            return null;
        }

        internal static IConsistentValue GetValue(IPluginFunctionBlock block, DataModel.Path dataModelPath)
        {
            return block.RootNode.GetValue(dataModelPath);
        }

        internal static void ApplyValue<T>(this IPluginFunctionBlock block, string dataModelPath, System.Action<T> action)
        {
            IConsistentValue value;
            // When the path is absent, the action is never invoked.
            if (block.RootNode.TryGetValue(dataModelPath, out value))
            {
                action.Invoke((T)value.Value);
            }
        }

        internal static bool CheckValue<T>(this IPluginFunctionBlock block, string path, System.Predicate<T> predicate)
        {
            IConsistentValue value;
            // A missing path gives the same result as a failing predicate.
            if (!block.RootNode.TryGetValue(path, out value))
            {
                return false;
            }
            return predicate.Invoke((T)value.Value);
        }

        internal static string ToCode(this System.IConvertible value)
        {
            // The invariant culture keeps the text independent of locale, so 1.5 always uses a
            // dot.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static IWorkingValue GetValue(IWorkingElement siblingElement, DataModel.Path dataModelPath)
        {
            IWorkingNode root = (IWorkingNode)siblingElement.Root;
            return root.GetValue(dataModelPath);
        }
    }
}
