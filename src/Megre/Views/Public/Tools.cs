using UnityEngine;
using UnityEngine.UI;
namespace MegreMode.Views
{
    public class Tools
    {
        /// <summary>
        /// Assigning only on change avoids another SetNativeSize, which resizes the image to the
        /// sprite's pixel size.
        /// </summary>
        public static void SetSprite(Image img,Sprite sp)
        {
            if(img.sprite==sp) return;
            img.sprite = sp;
            img.SetNativeSize();
        }
        
        
    }
}
