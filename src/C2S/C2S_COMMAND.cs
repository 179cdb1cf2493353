/*
 * Explicit, non-contiguous numeric identifiers for three player and task commands.
 */
namespace C2S
{
	public enum C2S_COMMAND
	{
		PLAYER_MOVE = 1,
		TASK_NOTIFY = 22,
		PLAYER_SKILL_MOVE = 116
	}
}
