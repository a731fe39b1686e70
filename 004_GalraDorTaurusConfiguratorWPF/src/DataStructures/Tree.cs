/*
 * A generic tree holding a non-null root node, with two recursive walks that apply an action to
 * every node.
 */
using System;

namespace GalraDor.TaurusConfigurator.WPF.DataStructures
{
	public class Tree<T>
	{
		#region Methods

		#region Constructors

        public Tree(T value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            Root = new TreeNode<T>(value);
        }
        #endregion

        #region Public Methods 

        public void ExecuteActionDepthFirst(Action<TreeNode<T>> action) => _ExecuteActionDepthFirst(Root, action);

        public void ExecuteActionBreadthFirst(Action<TreeNode<T>> action) => _ExecuteActionBreadthFirst(Root, action);
        #endregion  
#endregion

		#region Properties, Indexers

		#region Pubic Properties

		public TreeNode<T> Root { get; private set; }
        #endregion
        #endregion

        #region Inner Methods
        /// <summary>
        /// Visits children before the node (post-order), which the layout relies on so that
        /// children are positioned before their parent.
        /// </summary>
        private void _ExecuteActionDepthFirst(TreeNode<T> node, Action<TreeNode<T>> action)
        {
            foreach (TreeNode<T> child in node.Children) _ExecuteActionDepthFirst(child, action);
            action(node);
        }

        /// <summary>
        /// Visits a node before its children and finishes one child's whole subtree before the
        /// next, so parents always precede their descendants but nodes are not grouped by level.
        /// </summary>
        private void _ExecuteActionBreadthFirst(TreeNode<T> node, Action<TreeNode<T>> action)
        {
            action(node);
            foreach (TreeNode<T> child in node.Children) _ExecuteActionBreadthFirst(child, action);
        }
        #endregion          
        


    }
}
