/*
 * Draws five debug labels (x, y, z, Stab, Input1) in the top-left corner on each GUI pass. The
 * setters only store values, which show on the next OnGUI call.
 */
using UnityEngine;

public class DebugGUI : MonoBehaviour {
	public Color debugTextColor = Color.green;
	public int fontSize = 20;
	
	private GUIStyle gs;
	private Vector2 stringSize;
	private float x, y, z;
	private bool stab;
	private float input1;

	// Use this for initialization
	void Start () {
		gs = new GUIStyle();
		gs.fontSize = fontSize;
		gs.normal.textColor = debugTextColor;
		// The height of a one-letter string sets the line spacing, so label n sits at n times that
		// height.
		stringSize = gs.CalcSize( new GUIContent("a") );
	}
	
	void OnGUI()
	{
		string line = "x: " + x;
		GUI.Label( new Rect(0, stringSize.y*(0), Screen.width, Screen.height), line, gs );
		line = "y: " + y;
		GUI.Label( new Rect(0, stringSize.y*(1), Screen.width, Screen.height), line, gs );
		line = "z: " + z;
		GUI.Label( new Rect(0, stringSize.y*(2), Screen.width, Screen.height), line, gs );
		line = "Stab: " + stab;
		GUI.Label( new Rect(0, stringSize.y*(3), Screen.width, Screen.height), line, gs );
		line = "Input1: " + input1;
		GUI.Label( new Rect(0, stringSize.y*(4), Screen.width, Screen.height), line, gs );
	}
	
	/// <summary>
	/// These are private, but Unity's SendMessage can still call them by name.
	/// </summary>
	private void setDebugX( float i ){
		x = i;
	}
	
	private void setDebugY( float i ){
		y = i;
	}
	
	private void setDebugZ( float i ){
		z = i;
	}
	
	private void setDebugStab( bool i ){
		stab = i;
	}
	
	private void setDebugIn1( float i ){
		input1 = i;
	}
}
