/*
 * Attaches empty Start and Update methods, so the component does nothing.
 */
using UnityEngine;
using Boo.Lang;

using System;

[Serializable]
public class RevmobManager : MonoBehaviour
{
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
