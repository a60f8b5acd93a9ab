// Stand-in for the game engine's inspector attributes (not the real engine); only
// SerializeField has an effect (Instantiate copies such fields).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public readonly float height;

		public SpaceAttribute() : this(8f)
		{
		}

		public SpaceAttribute(float height)
		{
			this.height = height;
		}
	}
}
