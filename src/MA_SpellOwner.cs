/*
 * Owner code and name data; DynamicOwnerLabel reads ownerName to build its shuttle label.
 */
using UnityEngine;


public class MA_SpellOwner : MonoBehaviour {
	
	public int ownerCode = 0;
	public string ownerName;
}
