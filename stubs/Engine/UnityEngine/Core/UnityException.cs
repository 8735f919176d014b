// Stand-in for UnityEngine.UnityException and MissingReferenceException.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}
}
