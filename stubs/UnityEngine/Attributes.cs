// Stand-in for the Unity engine's attributes and exceptions used by the game: SerializeField marks a private
// field that Instantiate copies; DefaultExecutionOrder sets when a component updates in the frame (lower first);
// MissingReferenceException is thrown on use of a destroyed component.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DefaultExecutionOrder : Attribute
	{
		public int order { get; private set; }
		public DefaultExecutionOrder(int order) { this.order = order; }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
