/*
 * Builds sprite sheets by loading a texture through the content manager and reading a matching
 * semicolon-separated text file from the app's Android assets. Each valid data line becomes a
 * frame on that texture, stored under its name. MultiLoad repeats this for numbered sheets and
 * merges the results into one sheet, so sprite names must be unique across all of them.
 */
#region

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace ProjectRoo
{
    public class SpriteSheetLoader
    {
        private readonly ContentManager contentManager;
        private readonly GameDevice gamedevice;

        public SpriteSheetLoader(ContentManager contentManager, GameDevice gamedevice)
        {
            this.contentManager = contentManager;
            this.gamedevice = gamedevice;
        }

        /// <summary>
        /// The format receives the index, so "tiles{0}" with 3 sheets loads tiles0, tiles1 and
        /// tiles2; a name repeated across sheets throws during the merge.
        /// </summary>
        public SpriteSheet MultiLoad(string imageResourceFormat, int numSheets)
        {
            var groupSheet = new SpriteSheet();

            for (var i = 0; i < numSheets; i++)
            {
                var sheetResource = string.Format(imageResourceFormat, i);
                var spriteSheetGroup = Load(sheetResource);
                groupSheet.Add(spriteSheetGroup);
            }

            return groupSheet;
        }

        public SpriteSheet Load(string imageResource)
        {
            //Load the sprite sheet
            var spriteSheet = contentManager.Load<Texture2D>(imageResource);

            //Load the data
            var dataFile = Path.Combine(contentManager.RootDirectory, Path.ChangeExtension(imageResource, "txt"));
            var dataLines = ReadDataFile(dataFile);

            var newSheet = new SpriteSheet();

            foreach (var values in dataLines.Where(row => !string.IsNullOrEmpty(row) && !row.StartsWith("#"))
                .Select(row => row.Split(';')))
            {
                // Lines without a separator, such as a lone carriage return left by the newline
                // split, are skipped; any field count other than ten is an error.
                if (values.Length <= 1) continue;
                if (values.Length != 10)
                {
                    throw new InvalidDataException("Incorrect format data in spritesheet data file");
                }

                // Field order is name, rotated flag (1 means rotated), x, y, width, height, two
                // integer offsets and two float origin values.
                var rotated = int.Parse(values[1]) == 1;
                var spriteName = values[0];
                var rect = new Rectangle(int.Parse(values[2]),
                    int.Parse(values[3]),
                    int.Parse(values[4]),
                    int.Parse(values[5]));

                var offset = new Vector2(int.Parse(values[6]), int.Parse(values[7]));

                var origin = new Vector2(float.Parse(values[8], CultureInfo.InvariantCulture), float.Parse(values[9], CultureInfo.InvariantCulture));
                var sprite = new SpriteFrame(spriteSheet, rect, offset, origin, rotated);
                // Removing "@2x" lets a high-resolution entry such as "hero@2x" be fetched as
                // "hero".
                newSheet.Add(spriteName.Replace("@2x", ""), sprite);
            }

            return newSheet;
        }

        /// <summary>
        /// Opens the path through the activity's asset manager, decodes it with the platform
        /// default encoding and splits only on line feeds, so Windows line endings leave a carriage
        /// return on each line's last field.
        /// </summary>
        private string[] ReadDataFile(string dataFile)
        {
            using (var data = new MemoryStream())
            {
                using (var stream = Game.Activity.Assets.Open(dataFile))
                {
                    stream.CopyTo(data);
                    var splitChars = new[] {'\n'};
                    var stringdata = System.Text.Encoding.Default.GetString(data.ToArray()).Split(splitChars);
                    return stringdata;
                }
            }
        }
    }
}
