/// <summary>
/// Slot state as sent in a byte: 0 free, 1 in progress, 2 finished.
/// </summary>
public enum QuestState
{
	QuestState_Free = 0,
	QuestState_Ing = 1,
	QuestState_Finsh = 2,
}
