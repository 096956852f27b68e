/*
 * Declares nested delegate types for callbacks that carry nothing, a bool, float, int, string,
 * Vector2 or GameObject; each returns void, and the enclosing class holds no state.
 */
using UnityEngine;

public class GameDelegate {
	
	#region Void Delegate

	public delegate void VoidDelegate();
	
	#endregion

	#region Boolean Delegate

	public delegate void BoolDelegate(bool state);
	
	#endregion

	#region Float Delegate

	public delegate void FloatDelegate(float delta);

	#endregion

	#region Integer Delegate

	public delegate void IntegerDelegate(int delta);

	#endregion

	#region String Delegate

	public delegate void StringDelegate(string text);
	
	#endregion

	#region Vector Delegate

	/// <summary>
	/// Vector2 and GameObject come from UnityEngine, which is why the using directive is needed.
	/// </summary>
	public delegate void VectorDelegate(Vector2 delta);

	#endregion

	#region GameObject Delegate

	public delegate void GameObjectDelegate(GameObject targetObject);

	#endregion

}
