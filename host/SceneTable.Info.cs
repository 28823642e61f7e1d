// What a scene would set on the earlier app's info components when they are placed with `add`.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Runs inside the `add` build, before the new object is awakened, so these values are in
        /// place when its own start-up code runs.
        /// </summary>
        public static void Place(GameObject go)
        {
            // Each component is checked on its own, so an object holding both gets both sets of
            // values.
            if (go.GetComponent<mItinerariManager>() is mItinerariManager itineraries)
                Set(itineraries, "ItinerariFileNames", new List<string> { "ITIN01", "ITIN02" });
            if (go.GetComponent<InfoCircleListController>() is InfoCircleListController list)
                Set(list, "CategoryButtonPrefab", Prefab("CategoryButton", typeof(InfoCircleCategoryButton)));
        }
    }
}
