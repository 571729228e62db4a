/*
 * Holds one inspector-assigned sprite slot for each of five elements.
 */
using System;
using UnityEngine;

namespace Home
{
	[Serializable]
	public class ElementSprites
	{
		public Sprite fire;
		public Sprite aqua;
		public Sprite natural;
		public Sprite holy;
		public Sprite dark;
	}
}
