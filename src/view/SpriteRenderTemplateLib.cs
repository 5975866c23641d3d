/*
 * A named library of sprite render templates. A clone of each added info is stored, and every Get
 * returns a new clone of the stored entry. Adding a duplicate name throws, and so does getting an
 * unknown one.
 */
using System.Collections.Generic;
using Cursed.view.renders;

namespace Cursed.view {
	public class SpriteRenderTemplateLib {
		Dictionary<string, SpriteRenderInfo> renders = new Dictionary<string, SpriteRenderInfo>();
		
		public SpriteRenderInfo Get(string template) {
			return (SpriteRenderInfo) renders[template].Clone();
		}
		
		public void AddRenderInfo(string templateName,
		                          SpriteRenderInfo info) {
			renders.Add(templateName, (SpriteRenderInfo) info.Clone());
		}
	}
}
