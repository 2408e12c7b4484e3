/// <summary>
/// Declares GameNet as a BaseNet that adds nothing; ReceiveCallback's log lines test for this type.
/// </summary>
public class GameNet : BaseNet 
{
	public GameNet()	{
	}
}
