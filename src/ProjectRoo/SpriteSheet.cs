/*
 * Keeps sprite frames in a dictionary keyed by name, so several loaded sheets can be merged into
 * one lookup and frames fetched by name.
 */
#region

using System; using System.Collections.Generic;

#endregion

namespace ProjectRoo
{
    public class SpriteSheet
    {
        private readonly IDictionary<string, SpriteFrame> spriteList;

        public SpriteSheet()
        {
            spriteList = new Dictionary<string, SpriteFrame>();
        }

        public void Add(string name, SpriteFrame sprite)
        {
            spriteList.Add(name, sprite);
        }

        /// <summary>
        /// Throws on the first name already present, so merged sheets need distinct sprite names.
        /// </summary>
        public void Add(SpriteSheet otherSheet)
        {
            foreach (var pair in otherSheet.spriteList)
            {
                spriteList.Add(pair);
            }
        }

        public SpriteFrame Sprite(string sprite)
        {
            return spriteList[sprite];
        }
    }
}
