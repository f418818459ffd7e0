/*
 * Presents an in-app purchase interface in which every call is inert: payments are reported as
 * unavailable and no list as loaded, product strings come back null, and BuyProduct does nothing.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections.Generic;

using System;

[Serializable]
public class IAPManager : MonoBehaviour
{
	[NonSerialized]
	private static Dictionary<string, object> pruchaseValues;
	
	/// <summary>
	/// Nothing in this class assigns isWorking, so IsWorking always returns false.
	/// </summary>
	[NonSerialized]
	private static bool isWorking = false;
	
	[NonSerialized]
	private static bool iapReqesting;
	
	static IAPManager ()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public static void LoadIAP()
	{
		
	}
	
	public static bool IsWorking()
	{
		return isWorking;
	}
	
	public static bool CanMakePayments()
	{
		return false;
	}
	
	public static bool PurhasesListLoaded()
	{
		return false;
	}
	
	public static string GetProductPriceString(int _productNumber)
	{
		return null;
	}
	
	public static string GetProductTitle(int _productNumber)
	{
		return null;
	}
	
	public static string GetProductDescription(int _productNumber)
	{
		return null;
	}
	
	public static void BuyProduct(int _productNumber)
	{
	}
}
