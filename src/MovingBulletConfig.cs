using System;

[Serializable]
public class MovingBulletConfig
{
    public int id;

    /// <summary>
    /// Fills the fields from a table row's values, in column order.
    /// </summary>
    public void getData(object[] items)
    {
        id = Convert.ToInt32(items[0]);
    }
}
