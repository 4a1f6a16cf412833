/*
 * Exposes the most recently awakened CountryCamera through a static instance.
 */
using UnityEngine;

public class CountryCamera : MonoBehaviour {
	public static CountryCamera instance;

	void Awake () {
		instance = this;		
	}
}
