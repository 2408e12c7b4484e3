/// <summary>
/// An empty enumeration with no members; only the type name exists.
/// </summary>
public enum EVTLLST
{
}
