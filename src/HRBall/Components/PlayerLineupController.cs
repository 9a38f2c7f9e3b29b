/*
 * Two serializable holders of UI widget references, one for a batter's lineup row and one for a
 * pitcher's, letting a view fill a card, number, name, position and further labels per player.
 */
using System;
using UnityEngine;

namespace HRBall.Components
{
    [Serializable]
    public class BatterLineup
    {
        public UITexture card;
        public UILabel num;
        public UILabel name;
        public UILabel position;
        public UISprite[] resultBGs;
        public UILabel[] resultTexts;
        public GameObject select;
    }

    [Serializable]
    public class PitcherLineup
    {
        public UITexture card;
        public UILabel num;
        public UILabel name;
        public UILabel position;
        public UILabel ip;
        public UILabel pit;
        public UILabel so;
        public UILabel b;
        public UILabel hr;
        public UILabel ra;
    }
}
