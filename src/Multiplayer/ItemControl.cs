/*
 * Reads and clears the item stored for each box in PlayerPrefs under SetBoxItem plus the box id,
 * and maps item ids to their prefabs and effect objects.
 */
using UnityEngine;

namespace Multiplayer
{
    public class ItemControl : MonoBehaviour
    {
        public const int ITEM_SET_MAX = 3;

        // by item id - 1: 1 skip, 2 shooting star, 3 meteor
        public GameObject[] ItemPrefabs;
        public GameObject[] ItemEffects;

        //############################
        //  The boxes' items (0: empty)
        //############################
        public int GetBoxItemId(int boxId)
        {
            return PlayerPrefs.GetInt("SetBoxItem" + boxId);
        }

        public void ClearBoxItemId(int boxId)
        {
            PlayerPrefs.SetInt("SetBoxItem" + boxId, 0);
            PlayerPrefs.Save();
        }

        public GameObject GetItemPrefab(int itemId)
        {
            // Ids start at 1, so id 3 takes index 2; callers must not pass 0, which marks an empty
            // box.
            return ItemPrefabs[itemId - 1];
        }

        public void StartEffect(int itemId)
        {
            ItemEffects[itemId - 1].SetActive(true);
        }
    }
}
