/*
 * Base menu button holding dimension, level and variable, with empty overridable Select/Unselect.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	/// <summary>
	/// 0 = d0
	/// 1 = d1
	/// </summary>
	public int dimension;
	public int level;
	public int variable;

	public virtual void Select(){
		
	}
	public virtual void Unselect(){
		
	}
}
