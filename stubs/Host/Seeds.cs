// Stand-in for the host's device seeds and their schema nodes: a seed is XML whose elements
// become nodes, ControlList and ControlButton by their tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SaiNode.Schema.SD
{
    public class Node
    {
        public readonly string Tag;
        public readonly List<Node> Children = new List<Node>();

        public Node(string tag)
        {
            Tag = tag;
        }

        /// <summary>
        /// The first node below this one, at any depth, with the tag; null when there is none.
        /// </summary>
        public Node FindChildRecursive(string tag)
        {
            foreach (Node child in Children)
            {
                Node found = child.Tag == tag ? child : child.FindChildRecursive(tag);
                if (found != null) return found;
            }
            return null;
        }

        public static Node FromXml(XElement element)
        {
            string tag = element.Name.LocalName;
            Node node;
            if (tag == ControlList.StaticTag)
            {
                node = new ControlList();
            }
            else if (tag == ControlButton.StaticTag)
            {
                node = new ControlButton((string)element.Attribute("Name"), (uint)element.Attribute("Hid"));
            }
            else
            {
                node = new Node(tag);
            }
            foreach (XElement child in element.Elements())
            {
                node.Children.Add(FromXml(child));
            }
            return node;
        }
    }

    public class NodeControl : Node
    {
        public NodeControl(string tag) : base(tag)
        {
        }
    }

    public class ControlButton : NodeControl
    {
        public const string StaticTag = "ControlButton";

        public readonly string Name;
        public readonly uint Hid;

        public ControlButton(string name, uint hid) : base(StaticTag)
        {
            Name = name;
            Hid = hid;
        }
    }

    /// <summary>
    /// Enumerates the controls among its children.
    /// </summary>
    public class ControlList : Node, IEnumerable<NodeControl>
    {
        public const string StaticTag = "ControlList";

        public ControlList() : base(StaticTag)
        {
        }

        public IEnumerator<NodeControl> GetEnumerator()
        {
            return Children.OfType<NodeControl>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Saitek.DeviceSeeds
{
    public class Seed
    {
        public readonly SaiNode.Schema.SD.Node Controller;
        public readonly string LinkName;

        public Seed(SaiNode.Schema.SD.Node controller, string linkName)
        {
            Controller = controller;
            LinkName = linkName;
        }
    }

    public class Seeds
    {
        public static readonly Seeds Instance = new Seeds();

        public Seed CurSeed { get; private set; }

        /// <summary>
        /// The seed the host reports plugged in. No device bus here reports one, so it stays null.
        /// </summary>
        public Seed PluggedInSeed { get; private set; }

        public bool CurSeedPluggedIn
        {
            get { return PluggedInSeed != null; }
        }

        /// <summary>
        /// Parses the seed XML, whose root is the Controller node, and makes it the current seed.
        /// </summary>
        public void AddSeed(byte[] seed)
        {
            using (MemoryStream stream = new MemoryStream(seed))
            {
                CurSeed = new Seed(SaiNode.Schema.SD.Node.FromXml(XDocument.Load(stream).Root), null);
            }
        }
    }
}
