/*
 * Marker component whose gizmo drawing hook is empty, so it draws nothing.
 */
using UnityEngine;

public class gizmp_srv : MonoBehaviour {
	
	
	public gizmp_srv() { }


	void  OnDrawGizmos (){
	}
}
