/*
 * Spins the object with the active device's left stick and tints it from two action buttons.
 */
using UnityEngine;
using InControl;


namespace BasicExample
{
	public class BasicExample : MonoBehaviour
	{
		void Update() 
		{
			var inputDevice = InputManager.ActiveDevice;
			// At full stick deflection the object turns 500 degrees per second about the world
			// axes, and scaling by deltaTime keeps that rate the same at any frame rate.
			transform.Rotate( Vector3.down, 500 * Time.deltaTime * inputDevice.LeftStickX, Space.World );
			transform.Rotate( Vector3.right, 500 * Time.deltaTime * inputDevice.LeftStickY, Space.World );

			var colorA = inputDevice.Action1.IsPressed ? Color.red : Color.white;
			var colorB = inputDevice.Action2.IsPressed ? Color.green : Color.white;

			// With both buttons pressed the colour is halfway between red and green, (0.5, 0.5,
			// 0); with neither pressed it stays white.
			GetComponent<Renderer>().material.color = Color.Lerp( colorA, colorB, 0.5f );
		}
	}
}
