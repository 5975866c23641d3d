/*
 * Declares FogRender and FogRenderInfo as empty classes with default constructors and no state or
 * behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view
{
	public class FogRender
	{
		public FogRender()
		{
		}
	}
	
	public class FogRenderInfo
	{
		public FogRenderInfo()
		{
			
		}
	}
}
