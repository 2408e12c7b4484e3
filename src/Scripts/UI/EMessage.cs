/// <summary>
/// Names message ids for a pet that cannot fight and an active element attribute.
/// </summary>
public enum EMessage
{
	PetCanNotFight = 0,
	ElementAttrActive = 1,
}
