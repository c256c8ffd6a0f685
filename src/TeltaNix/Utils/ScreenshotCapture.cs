using System.IO;
using UnityEngine;

namespace TeltaNix.Utils
{
    public class ScreenshotCapture : Singleton<ScreenshotCapture>
    {
        /// <summary>
        /// Loads a PNG from the persistent data folder as a whole-texture sprite pivoted at its centre;
        /// null when the file is not there.
        /// </summary>
        public Sprite LoadSpriteFromFile(string fileName)
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
