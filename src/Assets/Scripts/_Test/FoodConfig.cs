/*
 * Holds the Food entries read from XML and finds the lowest price.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("FoodConfig")]
public class FoodConfig
{
    [XmlElement("Food")]
    public List<TestFood> Foods = new List<TestFood>();

    /// <summary>
    /// The first entry seeds the minimum, so prices 30, 10 and 25 give 10, and an empty list gives
    /// 0.
    /// </summary>
    public int GetMinMoney()
    {
        int min = 0;
        for (int i = 0; i < Foods.Count; i++)
        {
            if (i == 0 || Foods[i].money < min)
            {
                min = Foods[i].money;
            }
        }
        return min;
    }
}
