/*
 * Maps a preset name to a newly built RenderInfo that says how something is drawn. The info sets
 * the kind (patch, sprite or water), the bounds, a texture from the game's texture library, an
 * optional tint mask and the render used to draw it. Each call constructs a new info object. The
 * switch matches names exactly, including case, and an unmatched name falls through to the default
 * branch instead of failing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Cursed.geom;
using Cursed.view;
using Cursed.view.renders;

namespace Cursed.view {
	class RenderPresets {

		/// <summary>
		/// One Bounds, built from the zero vector with both sizes 1, is passed to every preset that
		/// uses a unit square.
		/// </summary>
		private static Bounds unitSquareBounds = new Bounds(Vector2.Zero, 1, 1);

		/// <summary>
		/// This never returns null: every case, including default, assigns Texture and Render
		/// before it returns.
		/// </summary>
		public static RenderInfo GetPreset(string name) {
			RenderInfo info;
			switch (name) {
				// Cave floors reuse the WoodFloor texture and differ from wood floors only in
				// their tint.
				case "CaveFloor":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("WoodFloor");
					info.Mask = Const.LightGreen1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "CaveWall":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("Wall");
					info.Mask = Const.DarkGreen1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;
                
				case "StoneFloor":
				// StoneFloor shares this branch, so it looks exactly like WoodFloor.
				case "WoodFloor":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("WoodFloor");
					info.Mask = Const.PrimaryBrown;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "StoneWall":
					// Unlike CaveWall, StoneWall is a sprite rather than a patch; it uses the same
					// Wall texture tinted gray.
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("Wall");
					info.Mask = Const.Gray;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "StoneDoor":
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("gate");
					info.Mask = Const.Gray;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Grass":
				// DeadGround shares the Grass look, and the default branch below builds the same
				// settings.
				case "DeadGround":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("ground");
					info.Mask = Const.PrimaryGreen;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Familiar0":
					// Familiar0 and Familiar1 are built identically as white-tinted spirit
					// patches. FamiliarChooser asks for them by code, and Familiar0 is
					// FamiliarInfo's default preset.
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("spirit");
					info.Mask = Const.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "EvilFamiliar":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("spirit");
					// The evil familiar differs from the normal ones only in its black mask.
					info.Mask = Const.Black;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);

					return info;

				case "Familiar1":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("spirit");
					info.Mask = Const.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Demon":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("spirit");
					// Demon uses the same spirit texture as the familiars and is told apart by its
					// purple mask. DemonArm uses the same purple mask on a circle texture.
					info.Mask = Const.PrimaryPurple;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

                case "DemonArm":
                    info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("circle");
					info.Mask = Const.PrimaryPurple;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

                    case "BloodStain":
					// BloodStain sets no Mask, and it passes 3 where most patches pass 1 in the
					// same position, over a sheet texture.
					info = new PatchRenderInfo(unitSquareBounds, 3, 1);
					info.Texture = CursedGame.textureLib.GetTexture("BloodSheet");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

                case "Flowers":
					info = new PatchRenderInfo(unitSquareBounds, 4, 1);
					info.Texture = CursedGame.textureLib.GetTexture("flowers");

					// Next(5) returns 0 to 4, so one of these five cases always assigns a mask,
					// and repeated calls for Flowers can return different tints.
					switch (CursedGame.Random.Next(5)) {
						case 0:
							info.Mask = Const.LightPurple1;
							break;
						case 1:
							info.Mask = Const.LightPurple2;
							break;
						case 2:
							info.Mask = Const.Pink1;
							break;
						case 3:
							info.Mask = Const.LightBrown1;
							break;
						case 4:
							info.Mask = Const.Pink2;
							break;
					}

					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "FootSwitch":
					info = new SpriteRenderInfo(unitSquareBounds);
					// This uses XNA's built-in Color.Gray, while the stone presets use Const.Gray.
					info.Mask = Color.Gray;
					info.Texture = CursedGame.textureLib.GetTexture("switch");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Spark":
					// Spark, Portal and the title stickers assign no Mask here, so they keep the
					// info object's initial Mask.
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("crystal");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;
				
				case "Druid":
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Mask = Const.DarkGreen1;
					info.Texture = CursedGame.textureLib.GetTexture("druid");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

                case "EvilDruid":
					info = new SpriteRenderInfo(unitSquareBounds);
					// EvilDruid reuses the druid texture with a dark gray mask of 0.2 in each
					// channel instead of the green one.
					info.Mask = new Color(0.2f,0.2f,0.2f);
					info.Texture = CursedGame.textureLib.GetTexture("druid");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Portal":
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("Portal");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Tree":
					// Tree and Rock use the four-number Bounds constructor instead of an origin
					// and two sizes.
					info = new SpriteRenderInfo(new Bounds(-1, -1, 1, 1));
					info.Texture = CursedGame.textureLib.GetTexture("tree");
					info.Mask = Const.DarkGreen1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Shrub":
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("shrub");
					info.Mask = Const.DarkGreen1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "BridgeNS":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("bridge_ns");
					info.Mask = Const.LightBrown1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "BridgeEW":
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("bridge_ew");
					info.Mask = Const.LightBrown1;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "Rock":
					info = new SpriteRenderInfo(new Bounds(-0.5f, -0.5f, 0.5f, 0.5f));
					info.Texture = CursedGame.textureLib.GetTexture("rock");
					info.Mask = Const.Gray;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "ExperimentalLevels":
					// Sticker presets use wide bounds from the origin: 7 by 1 for these two
					// titles, 4 by 1 for TheGame, 5 by 1 or 5 by 2 for most others, and 8 by 2 for
					// TutAttack.
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 7, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/experimental_levels");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TechDemo":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 7, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tech_demo");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TheGame":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 4, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/the_game");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "CastWood":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/cast_wood");
					// CastWood is the only sticker given a mask other than white.
					info.Mask = Const.PrimaryBrown;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "SummonInstructions":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/summon_instructions");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "AttackInstructions":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/attack_instructions");
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "SummonFrame":
					// SummonFrame is FamiliarChooserInfo's default preset: a circle at 1.5 by 1.5
					// with a gray mask at half alpha.
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 1.5f, 1.5f));
					info.Texture = CursedGame.textureLib.GetTexture("circle");
					info.Mask = new Color(0.25f, 0.25f, 0.25f, 0.5f);
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

                case "FamiliarDismiss":
                    // FamiliarDismiss (red) and FamiliarTeleport (blue) are the stickers
                    // FamiliarChooser picks for codes -1 and -2; both are built like the familiar
                    // patches, on a circle texture.
                    info = new PatchRenderInfo(unitSquareBounds, 1, 1);
                    info.Texture = CursedGame.textureLib.GetTexture("circle");
                    info.Mask = Color.Red;
                    info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
                    return info;

                case "FamiliarTeleport":
                    info = new PatchRenderInfo(unitSquareBounds, 1, 1);
                    info.Texture = CursedGame.textureLib.GetTexture("circle");
                    info.Mask = Color.Blue;
                    info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
                    return info;

				case "LifeCrystal":
					info = new SpriteRenderInfo(unitSquareBounds);
					info.Texture = CursedGame.textureLib.GetTexture("crystal");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutWASD":
					// Each tutorial sticker sets an explicit white mask, unlike the title stickers
					// above.
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/wasd");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutExplore":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/explore");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutSwamp":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/swamp");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutRiver":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/river");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutWoods":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 1));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/woods");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutAttack":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 8, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/attack");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutDoor":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/door");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutWood":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/wood");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutRecall":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/recall");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutPuzzle":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/puzzle");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "TutAdventure":
					info = new SpriteRenderInfo(new Bounds(Vector2.Zero, 5, 2));
					info.Texture = CursedGame.textureLib.GetTexture("stickers/tutorial/adventure");
					info.Mask = Color.White;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;

				case "ShallowWater":
					// The water presets use WaterRenderInfo over 3 by 3 bounds and a water render
					// instead of the sprite render. ShallowWater and Water2 share a transparent
					// blue mask.
					info = new WaterRenderInfo(new Bounds(Vector2.Zero, 3, 3));
					info.Texture = CursedGame.textureLib.GetTexture("water1");
					info.Mask = Const.TransparentBlue;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.WaterRender1);

					return info;

				case "DeepWater":
				// DeepWater shares Water1's settings and uses Const.Blue rather than the
				// transparent blue.
				case "Water1":
					info = new WaterRenderInfo(new Bounds(Vector2.Zero, 3, 3));
					info.Texture = CursedGame.textureLib.GetTexture("water1");
					info.Mask = Const.Blue;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.WaterRender1);

					return info;

				// Water2 is the only preset drawn with WaterRender2 and the water2 texture.
				case "Water2":
					info = new WaterRenderInfo(new Bounds(Vector2.Zero, 3, 3));
					info.Texture = CursedGame.textureLib.GetTexture("water2");
					info.Mask = Const.TransparentBlue;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.WaterRender2);

					return info;

				default:
					// Any unlisted name, including a misspelled one, ends up here and gets the
					// same look as Grass.
					info = new PatchRenderInfo(unitSquareBounds, 1, 1);
					info.Texture = CursedGame.textureLib.GetTexture("ground");
					info.Mask = Const.PrimaryGreen;
					info.Render = CursedGame.TheGame.getRender(Render.RenderType.SpriteRender);
					return info;
			}
		}
	}
}
