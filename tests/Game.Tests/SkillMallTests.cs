/*
 * Checks that the skill and mall config tables load and can be read from Lua. Each test runs a Lua
 * chunk that creates ECSkillManager or ECMall, calls Init and reads fields back. The chunk joins
 * the values with '|' into one string, which is compared with a literal. Every value goes through
 * tostring or string.format, so booleans print as true/false, absent results as nil, and TTL
 * floats with one decimal. The gfx check instead polls a report file that GameUtil.CheckSkillGfx
 * writes over several frames.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    // Skill tables and mall data, read from Assets/StreamingAssets/Configs through the native
    // file layer and reached from Lua the way the game's scripts reach them.
    [Collection("Game")]
    public class SkillMallTests
    {
        /// <summary>
        /// The EntryPoint that GameHost.Start returns; its AssetsPath is the folder the gfx check
        /// writes checkskillgfx.txt into.
        /// </summary>
        readonly EntryPoint mEntry;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test begins with its own
        /// GameHost.Start call.
        /// </summary>
        public SkillMallTests()
        {
            mEntry = GameHost.Start();
        }

        [Fact]
        public void SkillManagerInitLoadsTheFourFiles()
        {
            // Lua tables are 1-based, so PerformList[1] and SkillMoveJumpInfoList[1] are the first
            // entries. The list passed to table.concat must contain no nil, because table.concat
            // stops at the first hole and the string would come out short.
            object r = GameHost.Lua(@"
                local m = ECSkillManager.Create()
                local ok = m:Init()
                local s = m:GetSkill(1001)
                local p = s.PerformList
                local jump = s.SkillMoveJumpInfoList[1]
                local w = m:GetSkill(2001)
                local wp = w.PerformList
                local perf = m:GetPerform(6001)
                local gfx = m:GetSkillGfx(7001)
                local sub = m:GetSubObjectSkill(3001)
                local sp = m:GetSubObjectPerform(4002)
                return table.concat({
                    tostring(ok), s.Name, s.Type, s.PerformCount, string.format('%.1f', s.TTL),
                    tostring(s.CanPushMove), s.MaxDistance, #s.ForceParams, s.ForceParams[1],
                    tostring(s.ChangeSelfPos), s.ChangeSelfPosType, tostring(s.Passable),
                    jump.Type, jump.UpDisplace,
                    p[1].AnmName, p[1].SkillGfxIDs[2], p[2].CtrlType, tostring(p[2].bHideWeapon),
                    tostring(s.StartByClient), tostring(s.StopByClient),
                    w.Name, tostring(w.StartByClient), tostring(w.UpdateByClient), wp[1].AnmName,
                    string.format('%.1f', w.TTL), perf.AnmPet, perf.SkillSfxIDs[4],
                    gfx.FilePath, gfx.RefBone, tostring(gfx.AsChild), tostring(m:HasSkillGfx(7003)),
                    #sub.PerformList, sub.PerformList[1].SkillGfxIDs[1], sp.ID,
                }, '|')");
            // The fields appear in the order of the Lua list. "1,0.5,2" is the single string
            // element of ForceParams, whose length is 1. "2|2.5" are the jump's Type and
            // UpDisplace. HasSkillGfx(7003) is true even though only 7001 is read through
            // GetSkillGfx.
            Assert.Equal("true|Slash|1|2|1.7|true|3.5|1|1,0.5,2|true|3|true|2|2.5|"
                + "attack01|7002|3|true|true|true|"
                + "Whirl|true|false|attack01|2.5|pet_whirl|8004|"
                + "Fx/skill/slash_trail.prefab|Bip01 R Hand|true|true|2|7001|4002", r);
        }

        [Fact]
        public void CheckSkillGfxWritesItsReport()
        {
            // Only starts the check; the report is complete only after later frames.
            GameHost.Lua("GameUtil.CheckSkillGfx()");
            string path = Path.Combine(mEntry.AssetsPath, "checkskillgfx.txt");
            string report = null;
            // Each gfx is loaded before the next is listed, so the report grows over frames.
            for (int i = 0; i < 300 && (report == null || !report.Contains("finished")); ++i)
            {
                // Steps one frame, then rereads the whole file. The cap of 300 frames ends the
                // loop if "finished" never appears, and the assertion then fails on the partial
                // text.
                GameHost.Frames(1);
                // File.ReadAllText throws when the file is absent, so the report has to exist
                // after the first frame.
                report = File.ReadAllText(path);
            }
            // Each gfx path sits on its own "\n"-ended line, and the count line closes the file
            // with no newline after it.
            Assert.Equal("Fx/skill/slash_trail.prefab\nFx/skill/slash_hit.prefab\n"
                + "Check skill gfx finished, count = 2", report);
        }

        [Fact]
        public void MallInitLoadsTheFourShops()
        {
            // The four shops are the normal, Gold, Repu and Present item sets, each read through
            // its own suffixed getter. GetCatalogList_Repu yields nested catalogs;
            // cats[2].catalogList[1] is a sub-catalog.
            object r = GameHost.Lua(@"
                local m = ECMall.Create()
                local ok = m:Init()
                local it = m:GetItem(101)
                local cape = m:GetItem_Gold(202)
                local cats = m:GetCatalogList_Repu()
                local sub = cats[2].catalogList[1]
                local gift = m:GetCatalogList_Present()
                local catalogs = #m:GetCatalogList()
                return table.concat({
                    tostring(ok), it.Name, it.TemplID, it.Count, tostring(it.IsNew), it.BuyType,
                    it.CurrentPrice, it.PaymentID, it.RestrictProf, it.RestrictGender,
                    cape.Name, cape.Count, cape.PaymentID, tostring(cape.IsTimeLimit), cape.SellEndTime,
                    m:GetItem_Repu(302).Desc, m:GetItem_Present(403).CurrentPrice,
                    m:FindItemByTid(21001, true).ID, m:FindItemByTid_Gold(21002).ID,
                    m:FindItemByTid_Repu(21001, true).ID, m:FindItemByTid_Present(21002).ID,
                    #cats, cats[1].Name, tostring(cats[1].bItemValid), #cats[1].ItemList,
                    cats[1].ItemList[2].ItemTID, tostring(cats[2].bItemValid), #cats[2].ItemList,
                    sub.Name, tostring(sub.ItemList[1].ShowModel), sub.ItemList[1].ItemTID,
                    sub.ItemList[2].ItemTID,
                    gift[1].Name, m:GetPresentCatalog_Gender('GiftsForHer'),
                    m:GetPresentCatalog_Gender('GiftsForAll'), tostring(m:LoadMallData(0)),
                    #m:GetCatalogList() - catalogs, m:GetItem(103).Name,
                }, '|')");
            // FindItemByTid(21001, true) yields 103, while GetItem(101) also has TemplID 21001, so
            // the flag decides which of two items with the same template is returned. cats[2] has
            // no items of its own, and its sub-catalog holds them. LoadMallData(0) returns true
            // and adds no catalogs, since the difference is 0.
            Assert.Equal("true|Cash Potion|21001|5|true|1|100|0|4294967295|3|"
                + "Gold Cape|0|77|true|1800000000|"
                + "A warm cape.|60|103|202|303|402|"
                + "2|Honor|true|2|21001|false|0|"
                + "HonorFashion Capes|true|21002|0|"
                + "GiftsForHer|1|2|true|0|Cash Potion Pack", r);
        }

        [Fact]
        public void UnknownIdsGiveNilOrEmpty()
        {
            // fresh is created but never given Init, which shows what lookups return before any
            // data is loaded.
            object r = GameHost.Lua(@"
                local s = ECSkillManager.Create()
                s:Init()
                local m = ECMall.Create()
                m:Init()
                local fresh = ECMall.Create()
                return table.concat({
                    tostring(s:GetSkill(9999)), tostring(s:GetSkill(0)), tostring(s:GetPerform(9999)),
                    tostring(s:GetSubObjectSkill(9999)), tostring(s:GetSubObjectPerform(9999)),
                    tostring(s:GetSkillGfx(9999)), tostring(s:HasSkillGfx(9999)),
                    tostring(m:GetItem(9999)), tostring(m:GetItem_Gold(101)),
                    tostring(m:FindItemByTid(9999)), tostring(m:FindItemByTid_Present(9999, true)),
                    #fresh:GetCatalogList(), fresh:GetPresentCatalog_Gender('GiftsForHer'),
                }, '|')");
            // GetItem_Gold(101) is nil although 101 exists in the normal shop, so the shops keep
            // separate id sets. The fresh mall has 0 catalogs, yet GiftsForHer gives 2 there,
            // while the mall after Init gives 1.
            Assert.Equal("nil|nil|nil|nil|nil|nil|false|nil|nil|nil|nil|0|2", r);
        }
    }
}
