/*
 * A named list type of ListItem entries, each pairing a Name string with a Type string, both
 * public fields set by the constructor.
 */
using System.Collections.Generic;

namespace BELMEVEL.Analytics.Classes
{
    public class ListItems : List<ListItem>
    {
        #region Constructor
        public ListItems()
        {
        }
        #endregion
    }

    public class ListItem
    {
        public string Name;
        public string Type;

        public ListItem(string name, string type)
        {
            Name = name;
            Type = type;
        }
    }

}
