// Stand-in for UnityEngine's inspector attributes: SerializeField (which Instantiate honours), HideInInspector and ContextMenu.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}
}
