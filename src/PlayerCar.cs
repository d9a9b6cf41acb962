/*
 * CarBase subtype whose Awake only calls the base Awake.
 */
using System.Security.Cryptography;
using UnityEngine;

public class PlayerCar : CarBase {

	protected override void Awake () {
		base.Awake ();
	}


}
