/// <summary>
/// A move or jump piece of a skill: which perform it belongs to, when it runs within that perform,
/// and how it rises.
/// </summary>
public class ECSkillMoveJumpInfo
{
    public e_SkillMoveJumpInfo_Type Type;
    public int PerformIdx;
    public float BeginTime;
    public float EndTime;
    public float UpTimeRatio;
    public float UpDisplace;
}
