// Stand-in for InControl: controller devices the host attaches and drives, read through InputManager
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public enum InputControlType { Action1, Action2, Start }

	/// <summary>A button; the host presses and releases it with SetPressed.</summary>
	public class InputControl
	{
		int pressedFrame = -1;

		public bool IsPressed { get; private set; }

		/// <summary>True only during the frame after the press.</summary>
		public bool WasPressed { get { return pressedFrame == Time.frameCount; } }

		public void SetPressed(bool pressed)
		{
			if (pressed && !IsPressed) pressedFrame = Time.frameCount + 1;
			IsPressed = pressed;
		}
	}

	public class TwoAxisInputControl
	{
		/// <summary>Stick position, set by the host.</summary>
		public Vector2 Value { get; set; }
	}

	public class InputDevice
	{
		readonly InputControl[] controls = { new InputControl(), new InputControl(), new InputControl() };

		public InputDevice() { LeftStick = new TwoAxisInputControl(); }

		public TwoAxisInputControl LeftStick { get; private set; }
		/// <summary>Motor intensity of the last Vibrate call.</summary>
		public float Vibration { get; private set; }
		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }

		public InputControl GetControl(InputControlType controlType) { return controls[(int)controlType]; }
		public void Vibrate(float intensity) { Vibration = intensity; }
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();

		public static void AttachDevice(InputDevice inputDevice) { if (!devices.Contains(inputDevice)) devices.Add(inputDevice); }
		public static void DetachDevice(InputDevice inputDevice) { devices.Remove(inputDevice); }
	}
}
