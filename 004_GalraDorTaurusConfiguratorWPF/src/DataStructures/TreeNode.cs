/*
 * A tree node that records its parent, depth and position among its siblings when attached, so
 * sibling and edge queries answer by indexing the parent's child list. Nodes start detached with
 * depth 0 and gain these values only through AddChild.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class TreeNode<T>
	{
		public T Value { get; private set; }
		public TreeNode<T>? Parent { get; private set; }
		public int? IndexWithinParent { get; private set; }
		public int Depth { get; private set; }
		public IReadOnlyList<TreeNode<T>> Children => _children;
		public bool IsLeaf => _children.Count == 0;
		/// <summary>
		/// A root, having no index, counts as both leftmost and rightmost.
		/// </summary>
		public bool IsLeftMost => !IndexWithinParent.HasValue || IndexWithinParent.Value == 0;
		public bool IsRightMost => !IndexWithinParent.HasValue || IndexWithinParent.Value == Parent._children.Count - 1;
		public TreeNode<T>? LeftSibling
		{
			get
			{
				if (IndexWithinParent.HasValue && IndexWithinParent.Value > 0)
				{
					return Parent._children[IndexWithinParent.Value - 1];
				}
				return default;
			}
		}
		public TreeNode<T>? RightSibling
		{
			get
			{
				if (IndexWithinParent.HasValue && IndexWithinParent.Value < Parent._children.Count - 1)
				{
					return Parent._children[IndexWithinParent.Value + 1];
				}
				return default;
			}
		}
		/// <summary>
		/// Returns null for a root and for the first child itself, so a scan that starts from it
		/// finds nothing when the node is already leftmost; RightMostSibling mirrors this on the
		/// right.
		/// </summary>
		public TreeNode<T>? LeftMostSibling
		{
			get
			{
				if (IndexWithinParent.HasValue && IndexWithinParent.Value > 0)
				{
                    return Parent._children[0];
				}
				return default;
			}
		}
		public TreeNode<T>? RightMostSibling
		{
			get
			{
				if (IndexWithinParent.HasValue && IndexWithinParent.Value < Parent._children.Count - 1)
				{
					return Parent._children[Parent._children.Count - 1];
				}
				return default;
			}
		}

		private readonly List<TreeNode<T>> _children;
		public TreeNode(T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			Value = value;
			Parent = null;
			Depth = 0;
            IndexWithinParent = null;
            _children = new List<TreeNode<T>>();
		}
        /// <summary>
        /// Depth comes from this node's depth at attach time, so nodes already under the child keep
        /// their earlier depths. The index is the child count before adding, so children keep their
        /// insertion order.
        /// </summary>
        public void AddChild(TreeNode<T> child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.Parent != null) throw new ArgumentException(Catalog.GetString("The node already has a parent"));
            child.Parent = this;
            child.Depth = Depth + 1;
            child.IndexWithinParent = _children.Count;
            _children.Add(child);
        }

    }
}
