// Stand-ins for outside assets the game's scripts plug into: MaterialUI's dropdown and the shooting kit
// (ShootAI, Area, AutoResetAfterShootFinish). Only the members the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MaterialUI
{
    public class MaterialDropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();
        public void AddData(OptionData data) { options.Add(data); }
    }

    public class OptionData
    {
        public string text;
        public Sprite image;
        public Action onOptionSelected;

        public OptionData(string text, Sprite image, Action onOptionSelected)
        {
            this.text = text;
            this.image = image;
            this.onOptionSelected = onOptionSelected;
        }
    }
}

public class ShootAI : MonoBehaviour { }

public enum Area { Normal }

/// <summary>Records and logs each finished shot it is told of.</summary>
public class AutoResetAfterShootFinish : MonoBehaviour
{
    public int shotsFinished;
    public bool lastIsGoal;
    public Area lastArea;

    public void OnShootFinished(bool isGoal, Area area)
    {
        shotsFinished++;
        lastIsGoal = isGoal;
        lastArea = area;
        Debug.Log("OnShootFinished: gol " + isGoal + ", area " + area);
    }
}
