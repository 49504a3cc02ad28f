/*
 * Cycles a set of materials through a list of color sets on each click, writing six colors into
 * named shader properties of every target material.
 */
using System.Collections.Generic;
using UnityEngine;

public class YunaColorChanger : MonoBehaviour
{
    [SerializeField]
    List<Material> targetList;
    [SerializeField]
    List<ColorSet> colorSetList;

    /// <summary>
    /// Starts at 0, and OnClick advances before applying, so the first click applies set 1; with
    /// three sets the order is 1, 2, 0, 1.
    /// </summary>
    int index = 0;

    private void OnClick()
    {
        // An empty list returns before the index is used.
        if (this.colorSetList.Count == 0)
        {
            return;
        }

        this.index++;
        if (this.colorSetList.Count <= this.index)
        {
            this.index = 0;
        }

        var cs = this.colorSetList[this.index];
        foreach(var mat in this.targetList)
        {
            mat.SetColor("_RColor", cs.RColor);
            mat.SetColor("_RBlack", cs.RBlack);
            mat.SetColor("_GColor", cs.GColor);
            mat.SetColor("_GBlack", cs.GBlack);
            mat.SetColor("_BColor", cs.BColor);
            mat.SetColor("_BBlack", cs.BBlack);
        }
    }

    [System.Serializable]
    public class ColorSet
    {
        [SerializeField]
        public Color RColor;
        [SerializeField]
        public Color RBlack;
        [SerializeField]
        public Color GColor;
        [SerializeField]
        public Color GBlack;
        [SerializeField]
        public Color BColor;
        [SerializeField]
        public Color BBlack;
    }
}
