/// <summary>
/// One perform (a timed step of a skill: animation, hit, effects) as ECSkillManager loads it.
/// Lua reads and writes it through LuaECPerform.
/// </summary>
public class ECPerform
{
    public const int MaxSkillGfx = 4;

    public int ID;
    public e_Perform_Type Type;
    public e_Perform_Type2 Type2;
    public float TTL;
    public string AnmName;
    public string AnmDamage;
    public string AnmVehicle;
    public string AnmPet;
    public float FrozenDur;
    public float FrozenSpeed;
    public float RagdollMagMin;
    public float RagdollMagMax;
    public bool bHideWeapon;
    public e_Ctrl_Type CtrlType;
    public e_Ctrl_Arg CtrlArg;
    public bool Grab;
    public bool Weak;
    public EXP_ATTACK_TYPE AttackType;
    public int Att;
    public int HitGfxID;
    public int HitSfxID;
    public float ShoutOdds;
    public int iCanCancel;

    // The loader fills SkillGfxID1..4 and SkillSfxID1..4 into slots 0..3.
    public int[] SkillGfxIDs = new int[MaxSkillGfx];
    public int[] SkillSfxIDs = new int[MaxSkillGfx];
}
