/*
 * Component with empty Start, Update and Main methods.
 */
using UnityEngine;

[System.Serializable]
public class IAPScreenBack : MonoBehaviour
{

	public virtual void  Start ()
	{
	
	}
	
	public virtual void  Update ()
	{

	}
	
	public virtual void  Main ()
	{
	}
}
