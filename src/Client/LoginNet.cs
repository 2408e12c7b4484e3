/// <summary>
/// Declares LoginNet as a BaseNet subclass that adds no members or behaviour of its own.
/// </summary>
public class LoginNet : BaseNet {

	 
	public LoginNet()	{
	}
}
