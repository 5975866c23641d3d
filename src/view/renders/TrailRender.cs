/*
 * TrailRenderInfo keeps up to ten cloned sprite snapshots. TrailRender draws each one as a
 * textured quad using shader index 3. Each Draw also shrinks each stored snapshot and lowers its
 * alpha, so entries that have been drawn more times look smaller and fainter.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Cursed.view.renders
{
	public class TrailRender : Render
	{
		VertexDeclaration vd;


		public TrailRender(Effect effect, GraphicsDevice gd) : base(effect, gd)
		{
			vd = new VertexDeclaration(gd, VertexPositionColorTexture.VertexElements);
		}

		public override void Begin(RenderInfo info)
		{
			
		}

		public override void End()
		{
		}

		public override void Draw(GameTime gt, RenderInfo info)
		{
			effect.Parameters["ShaderIndex"].SetValue(3);
			foreach (SpriteRenderInfo sri in ((TrailRenderInfo)info).renderInfo)
			{
				#region Draw
				effect.Parameters["BasicTexture"].SetValue(sri.Texture);

				// These changes persist on the stored snapshot; after three draws the scale is
				// about 0.857 and alpha about 51%.
				sri.Transform = Matrix.CreateScale(.95f) * sri.Transform;
				sri.Mask = new Color(sri.Mask.R, sri.Mask.G, sri.Mask.B, (byte)(sri.Mask.A * 0.8f));
				sri.SetVertices();

				effect.Parameters["World"].SetValue(sri.Transform);

				effect.Begin();
				foreach (EffectPass pass in effect.CurrentTechnique.Passes)
				{
					pass.Begin();
					gd.VertexDeclaration = vd;
					// Four strip vertices make two triangles, one quad.
					gd.DrawUserPrimitives(PrimitiveType.TriangleStrip, sri.Vertices, 0, 2);
					pass.End();
				}
				effect.End();

				#endregion
			}
		}

	}

	public class TrailRenderInfo : RenderInfo
	{
		public List<SpriteRenderInfo> renderInfo;

		public TrailRenderInfo()
		{
			renderInfo = new List<SpriteRenderInfo>();
		}

		public void Update(SpriteRenderInfo renderInfo)
		{
			// Cloning keeps the saved entry from changing when the caller later changes its own
			// sprite info.
			this.renderInfo.Add((SpriteRenderInfo)renderInfo.Clone());
			// Past ten entries the oldest is dropped.
			if (this.renderInfo.Count > 10)
			{
				this.renderInfo.Remove(this.renderInfo[0]);
			}
		}


	
	}
}
