/*
 * Tracks which rectangle in a list a 2D point lies in and reports changes; when rectangles
 * overlap, the first one added wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegionList
{
    struct Region
    {
        public int id;
        public Rect rc;
    }

    List<Region> m_RegionList = new List<Region>();

    int m_nCurRegion = -1;
    public int CurRegion {
        get { return m_nCurRegion >= 0 ? m_RegionList[m_nCurRegion].id : -1; }
    }

    public void AddRegion(int id, float l, float t, float r, float b)
    {
        Region region = new Region();
        region.id = id;
        // t becomes the rectangle's y minimum and b its y maximum.
        region.rc = Rect.MinMaxRect(l, t, r, b);

        m_RegionList.Add(region);
    }

    /// <summary>
    /// Returns true only when the current region changes, including leaving every region.
    /// </summary>
    public bool Tick(Vector2 pos)
    {
        for (int i = 0; i < m_RegionList.Count; ++i)
        {
            Region region = m_RegionList[i];
            if (region.rc.Contains(pos))
            {
                if (i == m_nCurRegion)
                    return false;

                m_nCurRegion = i;
                return true;
            }
        }

        if (m_nCurRegion >= 0)
        {
            m_nCurRegion = -1;
            return true;
        }

        return false;
    }

}
