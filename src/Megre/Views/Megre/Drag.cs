/*
 * Ghost image that follows a dragged slot: Show copies the slot's sprite and position and makes
 * the ghost visible.
 */
using UnityEngine;
using UnityEngine.UI;
namespace MegreMode.Views.Megre
{
    public class Drag : MonoBehaviour
    {
        public Image mainImg;
        public void Show(Item item)
        {
            transform.position = item.transform.position;
            Tools.SetSprite(mainImg, item.mainImg.sprite);
            gameObject.SetActive(true);
        }
    }
}
