using System.IO;
using UnityEngine;

namespace LoadPNG
{
    public static class LoadPNG
    {
        /// <summary>
        /// Loads the PNG file at path into a new texture and returns a sprite over the whole of it,
        /// pivoted at its centre.
        /// </summary>
        public static Sprite ModSprite(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(data);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
