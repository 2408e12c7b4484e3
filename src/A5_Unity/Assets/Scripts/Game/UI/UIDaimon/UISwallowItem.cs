/*
 * Empty window subclass whose Start and Update do nothing.
 */
using UnityEngine;

public class UISwallowItem : UIWindow 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
