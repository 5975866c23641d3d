/*
 * Holds the settings for a message mob, a text line, a maximum width and a draw depth, all with
 * defaults set in the constructor; Create builds a MessageMob from this info.
 */
using Microsoft.Xna.Framework;

namespace Cursed.gob.mob
{
	class MessageMobInfo : MobInfo
	{
		string line;
		float maxWidth;
		
		public MessageMobInfo() {
			Depth = -.11f;
			
			line = "I did not put anything here so this is showing up instead";
			maxWidth = 6f;
 		}
		
		public override Gob Create(Cursed.CursedGame game) {
			return new MessageMob(game, this);
		}
		
		public string Line {
			get {
				return line;
			}
			set {
				line = value;
			}
		}
		
		public float MaxWidth {
			get {
				return maxWidth;
			}
			set {
				maxWidth = value;
			}
		}
	}
}
