/*
 * Declares helper contracts for opening a file's folder, reflection lookups, editor update
 * listeners, state machine states and updateable objects, plus shake and transition enums. The
 * reflection interface appears twice: the shared one offers nine lookups, while the
 * platform-specific one lacks the three non-public property, static method and field lookups.
 */
using System;
using System.Reflection;

namespace WellFired.Shared
{
	public interface IOpen
	{
		void OpenFolderToDisplayFile(string filePath);
	}

	public interface IReflectionHelper
	{
		/// <summary>
		/// Argument order matters, since assignability between two types is not symmetric.
		/// </summary>
		bool IsAssignableFrom(Type first, Type second);
		bool IsEnum(Type type);
		PropertyInfo GetProperty(Type type, string name);
		PropertyInfo GetNonPublicInstanceProperty(Type type, string name);
		MethodInfo GetMethod(Type type, string name);
		MethodInfo GetNonPublicStaticMethod(Type type, string name);
		FieldInfo GetField(Type type, string name);
		FieldInfo GetNonPublicInstanceField(Type type, string name);
		bool IsValueType(Type type);
	}

	public interface IUnityEditorHelper
	{
		void AddUpdateListener(Action listener);
		void RemoveUpdateListener(Action listener);
	}

	public enum ShakeType
	{
		None = 0,
		Position = 1,
		Rotation = 2,
		/// <summary>
		/// Both equals 3, the bitwise sum of Position 1 and Rotation 2, although the enum carries
		/// no Flags attribute.
		/// </summary>
		Both = 3,
	}

	public enum TypeOfTransition
	{
		Cut = 0,
		Dissolve = 1,
		WipeLeft = 2,
		WipeRight = 3,
		WipeUp = 4,
		WipeDown = 5,
	}
}

namespace WellFired.Shared.PlatformSpecific
{
	public interface IReflectionHelper
	{
		bool IsAssignableFrom(Type first, Type second);
		bool IsEnum(Type type);
		PropertyInfo GetProperty(Type type, string name);
		MethodInfo GetMethod(Type type, string name);
		FieldInfo GetField(Type type, string name);
		bool IsValueType(Type type);
	}
}

namespace WellFired.Shared.StateMachine
{
	/// <summary>
	/// Pairs enter and exit hooks with a transition test and a way to name the state that follows.
	/// </summary>
	public interface IState
	{
		void OnEnterState();
		void OnExitState();
		bool CanTransition();
		IState GetNextState();
	}

	public interface IUpdateable
	{
		void Update();
	}
}
