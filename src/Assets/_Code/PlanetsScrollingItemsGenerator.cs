/*
 * Fills the base generator's name list with planet names from mPlanetsList.current, and its ID
 * list with each index's string code, so both lists share indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetsScrollingItemsGenerator : UIScrollingItemsGeneratorAbstract
{
    public override void GetObjectsList()
    {
        ObjectsNamesList = new List<string>();
        foreach (var item in mPlanetsList.current.GetPlanetsNamesList())
        {
            ObjectsNamesList.Add(item);
        }

        ObjectsStringIDList = new List<string>();

        for (int i = 0; i < ObjectsNamesList.Count; i++)
        {
            ObjectsStringIDList.Add(mPlanetsList.current.GetPlanetStringCodeByID(i));
        }
    }
}
