/*
 * Maps an image file's extension to a texture type: only jpg and jpeg give Opaque, and everything
 * else, unknown extensions included, gives Transparent.
 */
using UnityEngine;
using System;

namespace WelroRo.Ads
{
    public class TorlaraTextureTypeResolver
    {
        [Obsolete]
        public static TorlaraAdTextureType FromFileName(string fileName)
        {
            string[] splitString = fileName.Split(new char[] { '.' });

            // Segment 1 is the text after the first dot: "summer.png" gives "png", but "a.b.jpg"
            // gives "b" and falls to Transparent. A name with no dot throws
            // IndexOutOfRangeException, and the match is case-sensitive.
            switch (splitString[1])
            {
                case "jpg":
                    {
                        return TorlaraAdTextureType.Opaque;
                    }
                case "jpeg":
                    {
                        return TorlaraAdTextureType.Opaque;
                    }
                case "png":
                    {
                        return TorlaraAdTextureType.Transparent;
                    }
                case "tga":
                    {
                        return TorlaraAdTextureType.Transparent;
                    }
                default:
                    {
                        return TorlaraAdTextureType.Transparent;
                    }
            }
        }
    }
}
