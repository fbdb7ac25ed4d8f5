/*
 * Lists the tree enhancer modes and maps each one to its text code through an EnumMeta table that
 * Code looks up.
 */
using Utilities.Common;

namespace Domain.Task;

public enum TreeEnhancerMode
{
	Off,
	Auto1,
	Auto2,
	Auto
}

public static class TreeEnhancerModeExtentions
{
	public static readonly EnumMeta<TreeEnhancerMode> TreeEnhancerModeMeta = new([
		(TreeEnhancerMode.Off, "Off"),
		(TreeEnhancerMode.Auto1, "Auto1"),
		(TreeEnhancerMode.Auto2, "Auto2"),
		(TreeEnhancerMode.Auto, "Auto"),
		]);

	public static string Code(this TreeEnhancerMode treeEnhancerMode)
		=> TreeEnhancerModeMeta.Code(treeEnhancerMode);
}
