/*
 * Positions a tree of layout items so that parents sit centred over their children and sibling
 * subtrees do not overlap, with Y equal to the node's depth. DoLayout's four passes must run in
 * order. First every node is reset. Then provisional X values are set bottom-up, with each
 * subtree's pending move kept in Mod. Next the tree is shifted so no X is negative. Finally the
 * summed Mod values are pushed down into absolute X.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class LogicalDiagramLayoutTree : Tree<LogicalDiagramLayoutItem>
	{
		/// <summary>
		/// Width of one node and the minimum gaps between siblings and between neighbouring
		/// subtrees, all in layout units; with the defaults (1, 0, 0) adjacent leaves land one unit
		/// apart.
		/// </summary>
		public int NodeSize { get; set; }
		public double SiblingDistance { get; set; }
		public double TreeDistance { get; set; }

		public LogicalDiagramLayoutTree(LogicalDiagramLayoutItem rootItem)
		  : base(rootItem)
		{
			NodeSize = 1;
			SiblingDistance = 0;
			TreeDistance = 0;
		}

		public void DoLayout()
		{
			_InitializeNodes();
			_CalculateInitialX();
			_CheckAllChildrenOnScreen();
			_CalculateFinalPositions(Root, 0);
		}

		private void _InitializeNodes()
		{
			ExecuteActionDepthFirst(node =>
			{
				node.Value.LayoutX = -1;
				node.Value.LayoutY = node.Depth;
				node.Value.Mod = 0;
			});
		}

		/// <summary>
		/// Runs post-order, so the children and the left sibling's whole subtree already have X.
		/// With NodeSize 1 and gaps 0, leaves get 0, 1, 2, and a parent over children at 0 and 2
		/// centres at 1. A parent that is not leftmost instead sits one unit past its left sibling
		/// and stores the gap to its centred X in Mod for its subtree.
		/// </summary>
		private void _CalculateInitialX()
		{
			ExecuteActionDepthFirst(node =>
			{
				// Set the X coordinate of the node.
				if (node.IsLeaf)
				{
					if (node.IsLeftMost)
					{
						node.Value.LayoutX = 0;
					}
					else
					{
						node.Value.LayoutX = node.LeftSibling.Value.LayoutX + NodeSize + SiblingDistance;
					}
				}
				else if (node.Children.Count == 1)
				{
					if (node.IsLeftMost)
					{
						node.Value.LayoutX = node.Children.First().Value.LayoutX;
					}
					else
					{
						node.Value.LayoutX = node.LeftSibling.Value.LayoutX + NodeSize + SiblingDistance;
						node.Value.Mod = node.Value.LayoutX - node.Children.First().Value.LayoutX;
					}
				}
				else
				{
					TreeNode<LogicalDiagramLayoutItem> leftChild = node.Children.First();
					TreeNode<LogicalDiagramLayoutItem> rightChild = node.Children.Last();
					double mid = (leftChild.Value.LayoutX + rightChild.Value.LayoutX) / 2;
					if (node.IsLeftMost)
					{
						node.Value.LayoutX = mid;
					}
					else
					{
						node.Value.LayoutX = node.LeftSibling.Value.LayoutX + NodeSize + SiblingDistance;
						node.Value.Mod = node.Value.LayoutX - mid;
					}
				}

				if (node.Children.Count > 0 && !node.IsLeftMost)
				{
					// Since subtrees can overlap, check for conflicts and shift tree right, if needed.
					_CheckForConflicsts(node);
				}

			});
		}

		/// <summary>
		/// Moves the node right, and its subtree with it through Mod. At every depth below the
		/// node, its left contour must end up at least TreeDistance + NodeSize past the right
		/// contour of each sibling to its left. Contour keys are absolute depths, and the
		/// comparison stops at the shallower of the two subtrees.
		/// </summary>
		private void _CheckForConflicsts(TreeNode<LogicalDiagramLayoutItem> node)
		{
			double minDistance = TreeDistance + NodeSize;
			double shiftValue = 0;
			var nodeContour = new Dictionary<int, double>();
			_GetLeftContour(node, 0, ref nodeContour);
			for (TreeNode<LogicalDiagramLayoutItem> sibling = node.LeftMostSibling; sibling != null && sibling != node; sibling = sibling.RightSibling)
			{
				var siblingContour = new Dictionary<int, double>();
				_GetRightContour(sibling, 0, ref siblingContour);
				int maxDepth = Math.Min(siblingContour.Keys.Max(), nodeContour.Keys.Max());
				for (int level = node.Value.LayoutY + 1; level <= maxDepth; level++)
				{
					double distance = nodeContour[level] - siblingContour[level];
					if (distance + shiftValue < minDistance)
					{
						shiftValue = minDistance - distance;
					}
				}

				if (shiftValue > 0)
				{
					node.Value.LayoutX += shiftValue;
					node.Value.Mod += shiftValue;
					_CenterNodesBetween(node, sibling);
					shiftValue = 0;
				}
			}
		}

		private void _GetLeftContour(TreeNode<LogicalDiagramLayoutItem> node, double modSum, ref Dictionary<int, double> values)
		{
			if (!values.ContainsKey(node.Value.LayoutY))
				values.Add(node.Value.LayoutY, node.Value.LayoutX + modSum);
			else
				values[node.Value.LayoutY] = Math.Min(values[node.Value.LayoutY], node.Value.LayoutX + modSum);

			modSum += node.Value.Mod;
			foreach (TreeNode<LogicalDiagramLayoutItem> child in node.Children)
			{
				_GetLeftContour(child, modSum, ref values);
			}
		}

		private void _GetRightContour(TreeNode<LogicalDiagramLayoutItem> node, double modSum, ref Dictionary<int, double> values)
		{
			if (!values.ContainsKey(node.Value.LayoutY))
				values.Add(node.Value.LayoutY, node.Value.LayoutX + modSum);
			else
				values[node.Value.LayoutY] = Math.Max(values[node.Value.LayoutY], node.Value.LayoutX + modSum);

			modSum += node.Value.Mod;
			foreach (TreeNode<LogicalDiagramLayoutItem> child in node.Children)
			{
				_GetRightContour(child, modSum, ref values);
			}
		}

		/// <summary>
		/// Here rightNode is the sibling further left. Example: rightNode at index 0 with X 0 and
		/// leftNode at index 3 with X 6 give spacing 2, so indexes 1 and 2 move to 2 and 4, each
		/// carrying the move in Mod; leftNode is then checked again.
		/// </summary>
		private void _CenterNodesBetween(TreeNode<LogicalDiagramLayoutItem> leftNode, TreeNode<LogicalDiagramLayoutItem> rightNode)
		{
			int rightIndex = rightNode.IndexWithinParent.Value;
			int leftIndex = leftNode.IndexWithinParent.Value;

			int countNodesInBetween = leftIndex - rightIndex - 1;
			if (countNodesInBetween > 0)
			{


				double distanceBetweenNodes = (leftNode.Value.LayoutX - rightNode.Value.LayoutX) / (countNodesInBetween + 1);
				int count = 1;
				for (int i = rightIndex + 1; i < leftIndex; i++)
				{
					TreeNode<LogicalDiagramLayoutItem> node = leftNode.Parent.Children[i];

					double desiredX = rightNode.Value.LayoutX + distanceBetweenNodes * count;
					double offset = desiredX - node.Value.LayoutX;
					node.Value.LayoutX += offset;
					node.Value.Mod += offset;
					count++;
				}

				_CheckForConflicsts(leftNode);
			}
		}

		/// <summary>
		/// If the leftmost point at any depth is negative, e.g. -1.5, the root's X and Mod both
		/// grow by 1.5, so the whole tree moves right.
		/// </summary>
		private void _CheckAllChildrenOnScreen()
		{
			Dictionary<int, double> nodeContour = new Dictionary<int, double>();
			_GetLeftContour(Root, 0, ref nodeContour);
			double shiftAmount = 0;
			foreach (int y in nodeContour.Keys)
			{
				if (nodeContour[y] + shiftAmount < 0) shiftAmount = -1 * nodeContour[y];
			}

			if (shiftAmount > 0)
			{
				Root.Value.LayoutX += shiftAmount;
				Root.Value.Mod += shiftAmount;
			}
		}

		/// <summary>
		/// Each node gets the sum of its ancestors' Mod values, while its own Mod applies only to
		/// its descendants, matching how the contour walks read positions.
		/// </summary>
		private void _CalculateFinalPositions(TreeNode<LogicalDiagramLayoutItem> node, double modSum)
		{
			node.Value.LayoutX += modSum;
			modSum += node.Value.Mod;
			foreach (TreeNode<LogicalDiagramLayoutItem> child in node.Children)
			{
				_CalculateFinalPositions(child, modSum);
			}
		}

	}
}
