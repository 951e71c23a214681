/*
 * Plain data component carrying an owner code and name, with no behaviour.
 */
using UnityEngine;

public class MA_ShuttleOwner : MonoBehaviour {
	
	public int ownerCode = 0;
	public string ownerName;
}
