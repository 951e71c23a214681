/*
 * At Start, writes "<owner>'s Shuttle" into this object's TextMesh from parentObject's
 * MA_SpellOwner; without that component nothing is set.
 */
using UnityEngine;

public class DynamicOwnerLabel : MonoBehaviour 
{
	public Transform parentObject;
	private MA_SpellOwner owner;
	public string label = string.Empty;
	
	void Start () 
	{
		owner = parentObject.GetComponent<MA_SpellOwner>();
		
		if(owner != null)
		{
			label = owner.ownerName + "'s Shuttle";
			
			TextMesh textMesh = transform.GetComponent<TextMesh>();
			textMesh.text = label;
			
		}
		
	}
}
