/*
 * Plain data holder with public fields and no behavior of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddChildData
{
	public int OnPlayId;

	public int ChooseId;

	public GameObject father;

	public List<BaseData> bases;

	public List<string> picNames;

	public int max;
}
