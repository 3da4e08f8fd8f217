/*
 * Exposes one shared static build icon through a nested class.
 */
using UnityEngine;

namespace Planetbase
{
	public class ResourceList
	{
		public class StaticIcons
		{
			// Blank placeholder icon.
			public static Texture2D Build = new Texture2D();
		}
	}
}
