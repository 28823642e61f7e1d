/*
 * Fills the base generator's name list with avatar names from mAvatarsList.current, and its ID
 * list with each index's string code, so both lists share indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarsScrollingItemsGenerator : UIScrollingItemsGeneratorAbstract
{
    public override void GetObjectsList()
    {
        ObjectsNamesList = new List<string>();
        foreach (var item in mAvatarsList.current.GetAvatarNamesList())
        {
            ObjectsNamesList.Add(item);
        }

        ObjectsStringIDList = new List<string>();

        for (int i = 0; i < ObjectsNamesList.Count; i++)
        {
            ObjectsStringIDList.Add(mAvatarsList.current.GetAvatarStringCodeByID(i));
        }
    }
}
