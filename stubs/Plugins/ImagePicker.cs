// Stand-in for the image pickers (ImageAndVideoPicker, IOSAlbumCamera): there is no photo album here, so a pick
// answers cancelled on the next frame; IOSAlbumCamera turns base64 image data into a texture.
using System;
using UnityEngine;

namespace ImageAndVideoPicker
{
    public static class AndroidPicker
    {
        public static event Action onImageSelectCancelled;

        public static void BrowseImage()
        {
            Engine.Post(() => { if (onImageSelectCancelled != null) onImageSelectCancelled(); });
        }
    }
}

public class IOSAlbumCamera : MonoBehaviour
{
    public static Texture2D Base64StringToTexture2D(string base64)
    {
        Texture2D tex = new Texture2D(4, 4);
        tex.LoadImage(Convert.FromBase64String(base64));
        return tex;
    }
}
