namespace NHFrog.Lib
{
	using System.Windows.Forms;	//TreeNode

	/// <summary>
	/// 目录节点
	/// </summary>
	public class DirectoryNode : TreeNode
	{
		/// <summary>
		/// 已经创建子节点
		/// </summary>
		public bool SubDirectoriesAdded;
		/// <summary>
		/// 创建节点
		/// </summary>
		/// <param name="text"></param>
		public DirectoryNode(string text) : base(text)
		{}
	}
}
