/*
 * Describes one add or delete change to a tree, naming an action and optionally a node id, and
 * maps each operation to its text code.
 */
using Utilities.Common;

namespace Domain.Task;

/// <summary>
/// When NodeId is left out, it is an empty string.
/// </summary>
public record TreeModification(TreeModification.ModificationOperation Operation, string Action, string NodeId = "")
{
	public enum ModificationOperation
	{
		Add,
		Delete,
	}
}

public static class TreeModificationExtentions
{
	public static EnumMeta<TreeModification.ModificationOperation> Operations { get; } = new([
		(TreeModification.ModificationOperation.Add, "Add"),
		(TreeModification.ModificationOperation.Delete, "Delete"),
		]);

	public static string Code(this TreeModification.ModificationOperation modificationOperation)
		=> Operations.Code(modificationOperation);
}
