// Stand-in for the host API: data model actions (the host program can't be had here).
using System;

namespace torneTec.HostCoreServer.DataModelActions
{
    public enum ActionTarget
    {
        Level0,
        Level2
    }

    /// <summary>
    /// Marks an ActionEvent handler with the level at which the host fires it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(ActionTarget target)
        {
            Target = target;
        }

        public ActionTarget Target { get; private set; }
    }

    public class ActionEventArgs : EventArgs
    {
    }

    public class Level2CheckPassedActionEventArgs : ActionEventArgs
    {
        public Level2CheckPassedActionEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public delegate void ActionEvent(object sender, ActionEventArgs e);

    public enum CheckContext
    {
        Application,
        Plugin
    }

    public static class DataModelHelper
    {
        [ThreadStatic]
        internal static bool userChange;

        /// <summary>
        /// Application while the host applies a user's change, else Plugin.
        /// </summary>
        public static CheckContext GetCheckContext(IWorkingValue value)
        {
            return userChange ? CheckContext.Application : CheckContext.Plugin;
        }

        /// <summary>
        /// The stand-in's working and consistent structures are one, so there is nothing to commit.
        /// </summary>
        public static void UpdateWorkingStructure(IWorkingValue value)
        {
        }

        public static void SetValueEnabled(IWorkingValue value, string path, bool enabled)
        {
            ((IWorkingNode)value.Root).GetValue(path).Enabled = enabled;
        }
    }
}
