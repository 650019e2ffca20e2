/*
 * Tests AlarmDal.Instance against the in-memory platform stub reached through PlatformFixture,
 * checking each call's result and then reading the stub's Store directly to see what was written.
 * A typical test adds a row, takes its ID from the store, modifies it, reads it back through a
 * list or page call, then deletes it. Every test that adds rows deletes them again, so the seeded
 * counts asserted in other tests still hold. Tests in one xUnit collection never run in parallel,
 * so they do not race on the store.
 */
using System.Linq;
using DorriRo.Model.Alarm;
using DorriRo.Model.Dal;
using Xunit;

namespace DorriRo.Dal.Tests
{
    [Collection("platform")]
    public class AlarmTests
    {
        private readonly PlatformFixture fx;
        private readonly AlarmDal dal = AlarmDal.Instance;

        public AlarmTests(PlatformFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// The stub's Add appends each new row with an ID one above the current maximum, so right
        /// after an Add the last row of the set is the one just created.
        /// </summary>
        private int LastID(string set)
        {
            return (int)fx.Server.Store[set].Last["ID"];
        }

        [Fact]
        public void AlarmTypes_AddModifyDeletePageAndKeptList()
        {
            var all = dal.GetAlarmTypes();
            // Assert.Same checks that a second call hands back the very same list instance, not a
            // fresh one.
            Assert.Same(all, dal.GetAlarmTypes());
            Assert.True(dal.AddAlarmType(new AlarmType { Name = "越界" }));
            int id = LastID("AlarmType");
            Assert.True(dal.ModifyAlarmType(new AlarmType { ID = id, Name = "越界侦测" }));
            // The stub pages by skipping StartIndex-1 rows and taking EndIndex-StartIndex+1, so
            // (2, 3) gives rows 2 and 3, while total counts every row in the set, including the
            // one just added.
            var page = dal.GetAlarmTypes(2, 3);
            Assert.Equal(fx.Server.Store["AlarmType"].Count, page.total);
            Assert.Equal(new[] { 2, 3 }, page.rows.Select(r => r.ID));
            Assert.Equal("越界侦测", dal.GetAlarmTypes(1, 100).rows.Single(r => r.ID == id).Name);
            Assert.True(dal.DelAlarmType(new AlarmType { ID = id }));
            Assert.DoesNotContain(dal.GetAlarmTypes(1, 100).rows, r => r.ID == id);
        }

        [Fact]
        public void AlarmActions_AddModifyDeleteAndList()
        {
            Assert.True(dal.AddAlarmAction(new AlarmAction { Name = "联动录像" }));
            int id = LastID("AlarmAction");
            Assert.True(dal.ModifyAlarmAction(new AlarmAction { ID = id, Name = "联动抓图" }));
            Assert.Equal("联动抓图", dal.GetAlarmAction().Single(a => a.ID == id).Name);
            // A page from 1 to 1 holds only the first seeded action.
            Assert.Equal(new[] { 1 }, dal.GetAlarmAction(1, 1).rows.Select(a => a.ID));
            Assert.True(dal.DelAlarmAction(new AlarmAction { ID = id }));
            // Back to the two seeded actions once the added one is deleted.
            Assert.Equal(2, dal.GetAlarmAction(1, 10).total);
        }

        [Fact]
        public void AlarmInfo_PageOfMatchingMessages()
        {
            // The stub filters on every non-empty, non-zero field except the two indices, and rows
            // without that field still pass; two messages match, and the page from 2 to 2 holds
            // only the second.
            var page = dal.GetAlarmInfo(new SearchAlarmPara { StartIndex = 2, EndIndex = 2, AlarmTypeID = 1 });
            Assert.Equal(2, page.total);
            Assert.Equal("停车场有人移动", page.rows.Single().Content);
        }

        [Fact]
        public void Equipment_TypesInfoByTypeAndChanges()
        {
            Assert.Equal(2, dal.GetEquipmentType().Count);
            Assert.Equal("门禁", dal.DictEquType[2].Name);
            var cameras = dal.GetEquipmentInfo(1, 1, 10);
            Assert.Equal(2, cameras.total);
            Assert.All(cameras.rows, e => Assert.Equal(1, e.EquipmentType));
            Assert.True(dal.AddEquipmentInfo(new EquipmentInfo { Name = "二号门禁", EquipmentType = 2 }));
            int id = LastID("EquipmentInfo");
            Assert.True(dal.ModifyEquipmentInfo(new EquipmentInfo { ID = id, Name = "侧门门禁", EquipmentType = 2 }));
            Assert.Equal("侧门门禁", dal.GetEquipmentInfo(2, 1, 10).rows.Single(e => e.ID == id).Name);
            Assert.True(dal.DelEquipmentInfo(new EquipmentInfo { ID = id }));
            Assert.Equal(1, dal.GetEquipmentInfo(2, 1, 10).total);
        }

        [Fact]
        public void Strategies_ChangesTemplateAndPerUser()
        {
            Assert.True(dal.AddAlarmStrategy(new AlarmStrategy { Name = "周末策略", TemplateID = 1, UserID = "2" }));
            int id = LastID("AlarmStrategy");
            Assert.True(dal.ModifyAlarmStrategy(new AlarmStrategy { ID = id, Name = "周末全天", TemplateID = 1, UserID = "2" }));
            // The stub's SetTemplateID changes only TemplateID on the matching strategy row, so
            // the name set by ModifyAlarmStrategy must survive, as the next two asserts check.
            Assert.True(dal.SetTemplateID(new AlarmStrategy { ID = id, TemplateID = 2 }));
            var stored = dal.GetAlarmStrategy().Single(s => s.ID == id);
            Assert.Equal("周末全天", stored.Name);
            Assert.Equal(2, stored.TemplateID);
            // A bare value maps to UserID in the stub, so this lists the seeded strategy 2 and
            // then the new one, in store order.
            Assert.Equal(new[] { 2, id }, dal.GetAlarmStrategyForUser("2").Select(s => s.ID));
            Assert.Equal(3, dal.GetAlarmStrategy(1, 1).total);
            Assert.True(dal.DelAlarmStrategy(new AlarmStrategy { ID = id }));
            Assert.Equal(new[] { 2 }, dal.GetAlarmStrategyForUser("2").Select(s => s.ID));
        }

        [Fact]
        public void SchemesAndSubscriptions()
        {
            Assert.True(dal.AddAlarmScheme(new AlarmScheme { Name = "演练方案" }));
            int id = LastID("AlarmScheme");
            Assert.True(dal.ModifyAlarmScheme(new AlarmScheme { ID = id, Name = "演练" }));
            Assert.Equal("演练", dal.GetAlarmScheme(1, 10).rows.Single(s => s.ID == id).Name);
            Assert.True(dal.AddSubscribe(new AlarmSubscribe { SchemeID = id }));
            // A bare scheme ID filters subscriptions by SchemeID, so only the subscription just
            // added is expected.
            var subscribed = dal.GetAlarmSubscribe(id).Single();
            Assert.Equal(new[] { 1 }, dal.GetAlarmSubscribe(1).Select(s => s.ID));
            // The object read back carries the ID the stub assigned, and the delete uses that ID.
            Assert.True(dal.DelSubscribe(subscribed));
            Assert.Empty(dal.GetAlarmSubscribe(id));
            Assert.True(dal.DelAlarmScheme(new AlarmScheme { ID = id }));
        }

        [Fact]
        public void StepTemplates_AddModifyDeleteAndFlatSteps()
        {
            Assert.True(dal.AddStepTemplate(new StepTemplate { Name = "夜间处置" }));
            int id = LastID("StepTemplate");
            Assert.True(dal.ModifyStepTemplate(new StepTemplate { ID = id, Name = "夜间巡查" }));
            Assert.Equal("夜间巡查", dal.GetStepTemplate().Single(t => t.ID == id).Name);
            // total counts all templates, the new one included, not only the two rows on the page.
            Assert.Equal(3, dal.GetStepTemplate(1, 2).total);
            Assert.True(dal.DelStepTemplate(new StepTemplate { ID = id }));
            // With no template given, the steps come back as one flat list of all five seeded
            // items.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, dal.GetStepItems().Select(s => s.ID));
        }

        [Fact]
        public void StepItems_BuildTreeOfTemplate()
        {
            var roots = dal.GetStepItems(1);
            Assert.Equal(new[] { 1, 4 }, roots.Select(s => s.ID));
            var child = roots[0].StepChildItem.Single();
            Assert.Equal(2, child.ID);
            Assert.Equal(3, child.StepChildItem.Single().ID);
            // A step without children has a null StepChildItem, not an empty list.
            Assert.Null(roots[1].StepChildItem);
        }

        [Fact]
        public void AlarmItems_ExecuteReadsBack()
        {
            var items = dal.GetItemByID(1);
            Assert.Equal(new[] { 1, 2 }, items.Select(i => i.ID));
            // The stub's ExecuteAlarmItem sets Executed on the one row with the given ID, so item
            // 1 must stay unexecuted.
            Assert.True(dal.ExecuteAlarmItem(items[1]));
            Assert.True(dal.GetItemByID(1).Single(i => i.ID == 2).Executed);
            Assert.False(dal.GetItemByID(1).Single(i => i.ID == 1).Executed);
        }

        [Fact]
        public void ServerSeen_AddDeleteAndFailedRequest()
        {
            Assert.True(dal.AddServerInfo(new ServerInfo { IP = "127.0.0.1", Port = fx.Port, ServerType = 1 }));
            int id = LastID("SeenServer");
            Assert.True(dal.DelServerInfo(new ServerInfo { ID = id }));
            // The set is empty after the delete, so the test relies on no seeded SeenServer rows.
            Assert.Empty(fx.Server.Store["SeenServer"]);
            // Under a bad token the stub answers with success false and status 401, and the DAL is
            // expected to turn that into false.
            PlatformFixture.WithBadToken(() => Assert.False(dal.AddServerInfo(new ServerInfo { ServerType = 1 })));
        }

        [Fact]
        public void ChangeOfUnknownID_Refused()
        {
            // No row has ID 999: the stub's modify replaces nothing and reports false, and its
            // delete removes no rows, which also gives false.
            Assert.False(dal.ModifyAlarmType(new AlarmType { ID = 999, Name = "无" }));
            Assert.False(dal.DelAlarmScheme(new AlarmScheme { ID = 999 }));
        }
    }
}
