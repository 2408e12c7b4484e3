// Stand-in for LitJson: a small replacement with the members the game calls.
using UnityEngine;
namespace LitJson
{
	public class JsonReader
	{
	}
}
