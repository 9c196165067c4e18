// Stand-in for the host API: the HostCoreServer data model (the host program can't be had here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using torneTec.HostCoreServer.DataModelActions;

namespace torneTec.HostCoreServer
{
    public interface IConsistentElement
    {
        IDictionary<string, object> Tags { get; }
    }

    public interface IWorkingElement
    {
        IWorkingElement Root { get; }

        IConsistentElement ConsistentElement { get; }
    }

    public interface IConsistentNode : IConsistentElement
    {
    }

    public interface IWorkingNode : IWorkingElement
    {
        IWorkingValue GetValue(string path);
    }

    public interface IConsistentValue
    {
        object Value { get; }
    }

    public interface IWorkingValue : IWorkingElement
    {
        object Value { get; set; }

        bool Enabled { get; set; }

        bool ReadOnly { get; set; }

        IValueRange Range { get; set; }
    }

    /// <summary>
    /// The values that a data model value may take.
    /// </summary>
    public interface IValueRange
    {
        bool Contains(object value);
    }

    /// <summary>
    /// A node of a block's data tree; it is its own working and consistent node.
    /// </summary>
    public class DataNode : IWorkingNode, IConsistentNode
    {
        private readonly DataNode parent;
        private readonly Dictionary<string, object> children = new Dictionary<string, object>();

        public DataNode(DataNode parent)
        {
            this.parent = parent;
        }

        public IDictionary<string, object> Tags { get; } = new Dictionary<string, object>();

        public DataNode RootNode
        {
            get { return parent == null ? this : parent.RootNode; }
        }

        IWorkingElement IWorkingElement.Root
        {
            get { return RootNode; }
        }

        public IConsistentElement ConsistentElement
        {
            get { return this; }
        }

        public DataValue GetValue(string path)
        {
            IConsistentValue value;
            if (!TryGetValue(path, out value))
            {
                throw new KeyNotFoundException("No data model value at " + path);
            }
            return (DataValue)value;
        }

        IWorkingValue IWorkingNode.GetValue(string path)
        {
            return GetValue(path);
        }

        public bool TryGetValue(string path, out IConsistentValue value)
        {
            object element = this;
            foreach (string name in path.Split('\\'))
            {
                var node = element as DataNode;
                if (node == null || !node.children.TryGetValue(name, out element))
                {
                    value = null;
                    return false;
                }
            }
            value = element as DataValue;
            return value != null;
        }

        /// <summary>
        /// Sets the value at the path, creating it and the nodes above it where missing.
        /// </summary>
        public DataValue SetValue(string path, object value)
        {
            string[] names = path.Split('\\');
            DataNode node = ParentOf(names);
            object existing;
            if (node.children.TryGetValue(names[names.Length - 1], out existing))
            {
                ((DataValue)existing).Value = value;
                return (DataValue)existing;
            }
            var created = new DataValue(node, value);
            node.children.Add(names[names.Length - 1], created);
            return created;
        }

        public void Remove(string path)
        {
            string[] names = path.Split('\\');
            ParentOf(names).children.Remove(names[names.Length - 1]);
        }

        // the node that holds the last of the names, created with the nodes above it where missing
        private DataNode ParentOf(string[] names)
        {
            DataNode node = this;
            for (int i = 0; i < names.Length - 1; i++)
            {
                object child;
                if (!node.children.TryGetValue(names[i], out child))
                {
                    child = new DataNode(node);
                    node.children.Add(names[i], child);
                }
                node = (DataNode)child;
            }
            return node;
        }
    }

    /// <summary>
    /// A value of a block's data tree; it is its own working and consistent value.
    /// </summary>
    public class DataValue : IWorkingValue, IConsistentValue, IConsistentElement
    {
        private readonly DataNode parent;

        internal DataValue(DataNode parent, object value)
        {
            this.parent = parent;
            Value = value;
            Enabled = true;
        }

        public event ActionEvent ActionEvent;

        public object Value { get; set; }

        public IValueRange Range { get; set; }

        public string Unit { get; set; }

        public bool Enabled { get; set; }

        public bool ReadOnly { get; set; }

        public IDictionary<string, object> Tags { get; } = new Dictionary<string, object>();

        public IWorkingElement Root
        {
            get { return parent.RootNode; }
        }

        public IConsistentElement ConsistentElement
        {
            get { return this; }
        }

        /// <summary>
        /// Host side: a user's change to this value. Returns null when the host took it, else why it refused it.
        /// </summary>
        public string UserChange(string text)
        {
            if (!Enabled)
            {
                return "the value is disabled";
            }
            if (ReadOnly)
            {
                return "the value is read-only";
            }
            object newValue;
            try
            {
                newValue = Convert.ChangeType(text, Value.GetType(), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return string.Format("'{0}' is no {1}", text, Value.GetType().Name);
            }
            if (Range != null && !Range.Contains(newValue))
            {
                return string.Format("{0} lies outside {1}", text, Range);
            }
            if (newValue.Equals(Value))
            {
                return null; // an unchanged value raises nothing
            }
            Value = newValue;
            DataModelHelper.userChange = true;
            try
            {
                RaiseActionEvent();
            }
            finally
            {
                DataModelHelper.userChange = false;
            }
            return null;
        }

        /// <summary>
        /// Raises ActionEvent in the current check context: Level2 handlers get the value as the new value.
        /// </summary>
        public void RaiseActionEvent()
        {
            if (ActionEvent == null)
            {
                return;
            }
            foreach (ActionEvent handler in ActionEvent.GetInvocationList())
            {
                var action = handler.Method.GetCustomAttribute<ActionAttribute>();
                handler(this, action != null && action.Target == ActionTarget.Level2 ? new Level2CheckPassedActionEventArgs(Value) : new ActionEventArgs());
            }
        }
    }

    public interface ICoreMessageContainer
    {
        void AddSubContainer(ICoreMessageContainer container);
    }

    public class CoreMessageContainer : ICoreMessageContainer
    {
        public CoreMessageContainer(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public IList<ICoreMessageContainer> SubContainers { get; } = new List<ICoreMessageContainer>();

        public void AddSubContainer(ICoreMessageContainer container)
        {
            SubContainers.Add(container);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
