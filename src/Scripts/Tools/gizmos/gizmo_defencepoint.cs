/*
 * Marker component whose gizmo drawing hook is empty, so it draws nothing.
 */
using UnityEngine;

public class gizmo_defencepoint : MonoBehaviour {
	
	
	public gizmo_defencepoint() { }


	void  OnDrawGizmos (){
	}
}
