// Stand-in for the outside library's game archive nodes. The game's archive formats are not
// rebuilt: an archive here is a text file, one node a line, TYPE<tab>FRAMES<tab>PATH. The first
// line is the file's root, its PATH the root's name; the other PATHs lie below the root,
// '/'-separated, parents before children. A PAT0 line is a PAT0Node with that frame count;
// any other type is a plain node that keeps its type word. A file's nodes are read on demand, as
// FileOptions.RandomAccess asks: a PAT0 read from a file reads its frame count from its line there
// each time until it is resized, so the file must stay, unchanged, until the node is exported.
// MDL0BoneNode is the model bone that the hitbox bubbles are drawn on: a world matrix and a
// scale, no model format behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BrawlLib.OpenGL;
using BrawlLib.SSBB.ResourceNodes;

namespace BrawlLib.SSBB.ResourceNodes
{
    public class ResourceNode
    {
        private readonly string type;
        private readonly List<ResourceNode> children = new List<ResourceNode>();

        public ResourceNode(string type, string name)
        {
            this.type = type;
            Name = name;
        }

        public string Name { get; set; }

        public ResourceNode Parent { get; private set; }

        public ResourceNode FindChild(string path, bool searchChildren)
        {
            ResourceNode node = this;
            foreach (string name in path.Split('/'))
                if ((node = node.children.Find(c => c.Name == name)) == null)
                    break;
            if (node == null && searchChildren)
                foreach (ResourceNode child in children)
                    if ((node = child.FindChild(path, true)) != null)
                        break;
            return node;
        }

        public void AddChild(ResourceNode child, bool change)
        {
            child.Parent = this;
            children.Add(child);
        }

        public void Remove()
        {
            Parent.children.Remove(this);
            Parent = null;
        }

        public void Export(string outPath)
        {
            StringBuilder text = new StringBuilder();
            Write(text, Name, "");
            File.WriteAllText(outPath, text.ToString());
        }

        private void Write(StringBuilder text, string path, string below)
        {
            text.Append(type).Append('\t').Append(this is PAT0Node pat0 ? pat0.FrameCount : 0).Append('\t').Append(path).Append('\n');
            foreach (ResourceNode child in children)
                child.Write(text, below + child.Name, below + child.Name + "/");
        }
    }

    public class PAT0Node : ResourceNode
    {
        private readonly string source;
        private readonly int line;
        private int? frameCount;

        public PAT0Node(string name, string source, int line) : base("PAT0", name)
        {
            this.source = source;
            this.line = line;
        }

        public int FrameCount => frameCount ?? int.Parse(BrawlLib.Modeling.NodeFactory.ReadLines(source)[line].Split('\t')[1]);

        public void Resize(int frameCount) { this.frameCount = frameCount; }
    }

    public class MDL0BoneNode : ResourceNode
    {
        /// <summary>The bone's world matrix.</summary>
        public Matrix _frameMatrix;
        /// <summary>The bone's own scale.</summary>
        public Vector3 _scale = new Vector3(1);

        public MDL0BoneNode(string name) : base("MDL0Bone", name) { }

        /// <summary>The bone's scale times its parents'.</summary>
        public Vector3 RecursiveScale()
        {
            Vector3 scale = _scale;
            for (MDL0BoneNode bone = Parent as MDL0BoneNode; bone != null; bone = bone.Parent as MDL0BoneNode)
            {
                scale._x *= bone._scale._x;
                scale._y *= bone._scale._y;
                scale._z *= bone._scale._z;
            }
            return scale;
        }
    }
}

namespace BrawlLib.Modeling
{
    public static class NodeFactory
    {
        public static ResourceNode FromFile(ResourceNode parent, string path, FileOptions options)
        {
            string[] lines = ReadLines(path);
            ResourceNode root = null;
            for (int line = 0; line < lines.Length; line++)
            {
                string[] fields = lines[line].Split('\t');
                int slash = fields[2].LastIndexOf('/');
                string name = fields[2].Substring(slash + 1);
                ResourceNode node = fields[0] == "PAT0" ? new PAT0Node(name, path, line) : new ResourceNode(fields[0], name);
                if (root == null)
                    root = node;
                else
                    (slash < 0 ? root : root.FindChild(fields[2].Substring(0, slash), false)).AddChild(node, false);
            }
            parent?.AddChild(root, false);
            return root;
        }

        internal static string[] ReadLines(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd().Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
