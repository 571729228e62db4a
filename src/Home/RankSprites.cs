/*
 * Holds one inspector-assigned sprite slot for each of seven ranks.
 */
using System;
using UnityEngine;

namespace Home
{
	[Serializable]
	public class RankSprites
	{
		public Sprite ss;
		public Sprite s;
		public Sprite a;
		public Sprite b;
		public Sprite c;
		public Sprite d;
		public Sprite e;
	}
}
