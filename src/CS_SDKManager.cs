/*
 * Declares callback delegate types that take nothing, one or two strings, or an int, plus a struct
 * holding a payment callback pair.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime;
using System.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using UnityEngine;
using Object=System.Object;
using LitJson;

public delegate void VoidDelegate();
public delegate void VoidDelegateString( string str );		
public delegate void VoidDelegateStringString( string str1,string str2 );		
public delegate void VoidDelegateInt(int i);
/// <summary>
/// As struct fields, either callback stays null until it is assigned.
/// </summary>
public struct SDKPayStruct	{
	public VoidDelegate successCallback;
	public VoidDelegate failedCallback;
};
