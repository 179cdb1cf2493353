using System.Collections.Generic;

/// <summary>
/// A skill of a sub-object (a thing a skill spawns), with its performs. Lua reads it through
/// LuaECSubObjSkill.
/// </summary>
public class ECSubObjSkill
{
    public int ID;
    public List<ECPerform> PerformList = new List<ECPerform>();
}
