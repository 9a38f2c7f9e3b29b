/*
 * Plain holder of a title count and a list of Title entries.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TitleList
    {
        public int titleCount;
        public List<Title> titles;
    }
}
