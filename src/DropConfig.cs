/*
 * Serializable drop record: an id and its list of DropItemInfo entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DropConfig
{
    public int id;
    public List<DropItemInfo> items = new List<DropItemInfo>();
}
