/*
 * Marker component whose gizmo drawing hook is empty, so it draws nothing.
 */
using UnityEngine;

public class gizmo_attackpoint : MonoBehaviour {
	
	
	public gizmo_attackpoint() { }


	void  OnDrawGizmos (){
	}
}
