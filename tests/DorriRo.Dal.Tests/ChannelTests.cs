/*
 * Runs ChannelDal and StoreDal against the in-process server that PlatformFixture starts, and
 * checks the exact IDs, counts and flags that the server's seeded data yields. Every test shares
 * one server and one logged-in token through the "platform" collection, so all tests read and
 * write the same store. The tests that add rows delete them again, which keeps the seeded counts
 * that other tests assert true. Failure paths swap in a token the server rejects, then search the
 * library's log file for one message per failed call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorriRo.DataCache;
using DorriRo.Model.Marker;
using DorriRo.Model.Video;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DorriRo.Dal.Tests
{
    /// <summary>
    /// Joining the "platform" collection makes xUnit share one PlatformFixture with UserTests and
    /// WebApiTests. It also runs these classes one after another instead of in parallel, which the
    /// shared static caches and token require.
    /// </summary>
    [Collection("platform")]
    public class ChannelTests
    {
        private readonly PlatformFixture fx;
        private readonly ChannelDal dal = ChannelDal.Instance;

        public ChannelTests(PlatformFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void ChannelsAndGroups()
        {
            // Each expected value comes from the seeded server data: user "1" sees four channels
            // in the JSON list, two channel groups exist, and group 2 holds channels 3 and 4.
            Assert.Equal(4, JArray.Parse(dal.GetChannelList("1", 0)).Count);
            Assert.Equal(2, dal.LoadAllChanGroup().Count);
            Assert.Equal(new[] { 1 }, dal.GetChannelGroup("1", 1).Select(g => g.ID));
            Assert.Equal(new[] { 3, 4 }, dal.GetChannel("1", "2", 2).Select(c => c.ID));
            Assert.Equal(new[] { 1, 2 }, dal.GetChannelUpdate("1", "1", 2).Select(c => c.ID));
            // An empty group ID with 0 is expected to return all four channels, the same count as
            // the JSON list above.
            Assert.Equal(4, dal.GetChannel("1", "", 0).Count);
            // Channels 2 and 4 are the ones reported offline, and the dictionary keys are expected
            // in that order.
            Assert.Equal(new[] { 2, 4 }, dal.GetChannelListNotOnLine().Keys);
        }

        [Fact]
        public void DvrStoreAndRecordsInRange()
        {
            // Two channels have DVR-to-RTSP entries, and only channels 1 and 3 are picked for
            // storage.
            Assert.Equal(2, dal.GetDvrToRTSP().Count);
            Assert.Equal(new[] { 1, 3 }, dal.GetChanToStore().Select(c => c.ChanID));
            // Record 2 is expected in both adjoining time windows and record 1 only in the first,
            // so the test pins down how the two ranges split the seeded records.
            var records = StoreDal.Instance.GetMediaRecordList("127.0.0.11", 0, "127.0.0.1", "2026-12-01 08:30:00", "2026-12-01 09:30:00");
            Assert.Equal(new[] { 1, 2 }, records.Select(r => r.ID));
            records = StoreDal.Instance.GetMediaRecordList("127.0.0.11", 0, "127.0.0.1", "2026-12-01 09:30:00", "2026-12-01 11:00:00");
            Assert.Equal(new[] { 2 }, records.Select(r => r.ID));
        }

        [Fact]
        public void GroupTurns_ChangesReportRowsChanged()
        {
            // Before the test adds its own turn, only group turn 1 exists for user 1.
            Assert.Equal(new[] { 1 }, dal.GetGroupTurn("1").Select(g => g.ID));
            // Every later call uses the ID that AddGroupTurn returns. The turn is deleted at the
            // end, so GetGroupTurn("1") again returns only ID 1.
            int id = dal.AddGroupTurn(new GroupTurn { Name = "夜巡", UserID = "1", UserList = "1" });
            Assert.True(dal.UpdateGroupTurn(new GroupTurn { ID = id, Name = "夜间轮询", UserID = "1", UserList = "1" }));
            // UpdateGroupTurnUserList gets its own call because it changes UserList, which the
            // read-back below expects as "1,2".
            Assert.True(dal.UpdateGroupTurnUserList(new GroupTurn { ID = id, Name = "夜间轮询", UserID = "1", UserList = "1,2" }));
            var stored = dal.GetGroupTurn("1").Single(g => g.ID == id);
            Assert.Equal("夜间轮询", stored.Name);
            Assert.Equal("1,2", stored.UserList);
            Assert.True(dal.AddChanGroup(new ChanGroupForTurn { GroupTurnID = id, ChanID = 3 }));
            // Each delete runs twice: the first changes a row and returns true, the second finds
            // nothing and returns false. The final update of the removed ID also returns false.
            Assert.True(dal.DelChanGroup(id));
            Assert.False(dal.DelChanGroup(id));
            Assert.True(dal.DelGroupTurn(id));
            Assert.False(dal.DelGroupTurn(id));
            Assert.False(dal.UpdateGroupTurn(new GroupTurn { ID = id }));
        }

        [Fact]
        public void MapTags_ListsAndHighBuildingCache()
        {
            // Each of these three lookup lists holds two seeded rows.
            Assert.Equal(2, dal.GetChannelInfoTalList().Count);
            Assert.Equal(2, dal.GetTab_NeighborhoodsList().Count);
            Assert.Equal(2, dal.GetChannelInfoTagDictsList().Count);
            // Key 99 is planted before GetAllChannelTag so the assertion shows that the call
            // rebuilds DictHighBuilding to keys 1, 2 and 3 instead of adding to what was already
            // there.
            ChannelCache.DictHighBuilding[99] = null;
            dal.GetAllChannelTag();
            Assert.Equal(new[] { 1, 2, 3 }, ChannelCache.DictHighBuilding.Keys);
        }

        [Fact]
        public void HighBuildings_FillMissingChannelFromBuildingJson()
        {
            // building.json goes into the working directory and maps pointId 1 to chanId 9 and
            // pointId 2 to chanId 4.
            File.WriteAllText("building.json", "[{\"pointId\":\"1\",\"chanId\":\"9\"},{\"pointId\":\"2\",\"chanId\":\"4\"}]");
            try
            {
                // With the file present, the second building takes channel 4 from it, and the
                // third, which has no entry, stays 0. The first keeps its own channel 3 instead of
                // the file's 9, so the file only fills a ChanId of 0.
                Assert.Equal(new[] { 3, 4, 0 }, dal.GetHighBuildingsList().Select(b => b.ChanId));
            }
            finally
            {
                // Deleting in finally keeps the file out of later tests even if the assertion
                // fails.
                File.Delete("building.json");
            }
            // Once the file is gone, the second building reads 0 again, so the 4 came from the
            // file and not from a cache.
            Assert.Equal(new[] { 3, 0, 0 }, dal.GetHighBuildingsList().Select(b => b.ChanId));
        }

        [Fact]
        public void Markers_AddUpdateKeepsCachedCreatorSearchDelete()
        {
            // Channel 1 starts with marker 1 and channel 2 with none, so Single below finds just
            // the added marker.
            Assert.Equal(new[] { 1 }, dal.GetChannelMarkersByChanID(1).Select(m => m.ID));
            int id = dal.AddMarker(new ChannelMarker { Name = "西门岗亭", BelongChanID = 2 });
            var added = dal.GetChannelMarkersByChanID(2).Single();
            Assert.Equal(id, added.ID);
            // CreateUser was not set on the request, yet it reads back as "admin", the user the
            // fixture logs in as.
            Assert.Equal("admin", added.CreateUser);
            // The cached entry for channel 2 is replaced with one whose creator is "operator", so
            // the update can show where the creator comes from.
            ChannelCache.DictMarker[2] = new List<ChannelMarker> { new ChannelMarker { ID = id, BelongChanID = 2, CreateUser = "operator", CreatedTime = added.CreatedTime } };
            // UpdateMarker returns the changed-row count. The request's CreateUser "someone" is
            // expected to give way to the cached "operator", and the cached CreatedTime is kept.
            Assert.Equal(1, dal.UpdateMarker(new ChannelMarker { ID = id, Name = "西门值班室", BelongChanID = 2, CreateUser = "someone" }));
            var updated = dal.SearchMarker("值班").Single();
            Assert.Equal("operator", updated.CreateUser);
            Assert.Equal(added.CreatedTime, updated.CreatedTime);
            Assert.Equal(1, dal.DelMarker(id, 2));
            // A second delete of the same marker changes 0 rows, and channel 2 ends with no
            // markers, as it started.
            Assert.Equal(0, dal.DelMarker(id, 2));
            Assert.Empty(dal.GetChannelMarkersByChanID(2));
        }

        [Fact]
        public void Presets_InsertUpdateDelete()
        {
            // Channel 3 holds two seeded presets and channel 1 none, which makes the name order
            // and the final empty check exact.
            Assert.Equal(2, dal.GetPresetInfo("3").Count);
            var inserted = dal.InsertPresetInfo(new List<PresetInfo> { new PresetInfo { ChanID = 1, Name = "入口" }, new PresetInfo { ChanID = 1, Name = "出口" } });
            Assert.Equal(new[] { "入口", "出口" }, dal.GetPresetInfo("1").Select(p => p.Name));
            // InsertPresetInfo returns the inserted presets carrying their new IDs, in the same
            // order the server lists them.
            Assert.Equal(dal.GetPresetInfo("1").Select(p => p.ID), inserted.Select(p => p.ID));
            // UpdatePresetInfo returns the stored preset, so its Name shows the change.
            Assert.Equal("侧门", dal.UpdatePresetInfo(new PresetInfo { ID = inserted[1].ID, ChanID = 1, Name = "侧门" }).Name);
            Assert.Equal(new[] { "入口", "侧门" }, dal.GetPresetInfo("1").Select(p => p.Name));
            Assert.True(dal.DeletePresetInfo(inserted.Select(p => p.ID).ToList()));
            Assert.Empty(dal.GetPresetInfo("1"));
            // Deleting an ID that does not exist returns false.
            Assert.False(dal.DeletePresetInfo(new List<int> { 999 }));
        }

        [Fact]
        public void GunBallMapping()
        {
            // Exactly one mapping is seeded; it pairs gun channel 1 with ball channel 3.
            var mapping = dal.GetGunBallMapping().Single();
            Assert.Equal(1, mapping.GunChanID);
            Assert.Equal(3, mapping.BallChanID);
        }

        [Fact]
        public void CacheUserData_ReachesServer()
        {
            // Received records request paths in order, so clearing it first leaves only this
            // call's path to compare.
            fx.Server.Received.Clear();
            dal.CacheUserDataInRedis("1", 0);
            Assert.Equal(new[] { "Channel/CacheUserDataInRedis" }, fx.Server.Received);
        }

        [Fact]
        public void Refused_MarkersAndPresetsFailAndLog()
        {
            // The log length is read first so that only text written during this test is searched.
            int logged = PlatformFixture.LogText().Length;
            // Under a rejected token, the marker calls return -1, the reads return null and the
            // preset delete returns false, and none of them throws.
            PlatformFixture.WithBadToken(() =>
            {
                Assert.Equal(-1, dal.AddMarker(new ChannelMarker { Name = "x", BelongChanID = 1 }));
                Assert.Equal(-1, dal.UpdateMarker(new ChannelMarker { ID = 1, BelongChanID = 1 }));
                Assert.Equal(-1, dal.DelMarker(1, 1));
                Assert.Null(dal.GetChannelMarkersByChanID(1));
                Assert.Null(dal.SearchMarker("岗亭"));
                Assert.Null(dal.GetPresetInfo("3"));
                Assert.Null(dal.UpdatePresetInfo(new PresetInfo { ID = 1 }));
                Assert.Null(dal.InsertPresetInfo(new List<PresetInfo> { new PresetInfo { ChanID = 1 } }));
                Assert.False(dal.DeletePresetInfo(new List<int> { 1 }));
            });
            string log = PlatformFixture.LogText().Substring(logged);
            foreach (string message in new[] { "添加标签失败", "更新标签失败", "删除标签失败", "获取镜头标签信息失败", "标签搜索失败", "加载预置位信息失败", "更新预置位信息失败", "添加预置位信息失败", "删除预置位信息失败" })
            {
                // Each failure is logged as its message, a full-width colon, and then the
                // exception text, which starts with the server's 401 status.
                Assert.Contains(message + "：System.Exception: 401:", log);
            }
            // The marker store still has two entries, so none of the refused calls changed it.
            Assert.Equal(2, fx.Server.Store["ChannelMarker"].Count);
        }
    }
}
