// The Title scene: its objects, components and inspector values, as the scene's scripts read them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class TitleScene
	{
		public static void Build()
		{
			var canvas = Kit.Canvas();
			var common = Common.Build(canvas);
			Kit.MainCamera();
		}
	}
}
