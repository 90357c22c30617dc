/*
 * Checks LocalClientService's local records and MemoriesAndFilesViewModel. A translation event is
 * recorded, then closed as succeeded or failed, and saved as JSON under XDG_DATA_HOME. The tests
 * also cover repeated logins, default settings, memories listed by date, and find-next. TransList
 * is static and shared with other tests, so the checks look for particular entries instead of
 * counting them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Client.Common.Base;
using Client.Modules.Components.ViewModels;
using Client.Service.LocalService;
using Client.Service.StaticService;
using Client.Service.WcfService;
using Xunit;

namespace Client.Tests
{
    public class LocalServicesTests
    {
        private readonly LocalClientService service = new LocalClientService();

        [Fact]
        public void TranslationsAreRecordedClosedAndSaved()
        {
            object scrolled = null;
            Action<object> scroll = x => scrolled = x;
            // Recording a translation sends ScrollToBatch with TransList's count after the add,
            // which is the new record's position.
            MessageBase.Register("ScrollToBatch", scroll);
            var done = service.RecordLocalEvent("Translate", "/docs/done.docx");
            Assert.Equal(LocalClientService.TransList.Count, scrolled);
            var failed = service.RecordLocalEvent("Translate", "/docs/failed.docx");
            MessageBase.Unregister("ScrollToBatch", scroll);

            service.SuccessedLocalEvent("/out/done.EN.docx", "/docs/done.docx", "Translate");
            // The failure closes the second record, which the success left open, and stores the
            // exception's message.
            service.CancelOrFailedLocalEvent("Failed", "Translate", new Exception("boom"));

            var trans = Assert.IsType<LocalTransModel>(done);
            Assert.Contains(trans, LocalClientService.TransList);
            Assert.Equal(("Successed", "/out/done.EN.docx"), (trans.Status, trans.TargetPath));
            Assert.Equal(("Failed", "boom"), (failed.Status, failed.Message));
            // A succeeded translation also becomes a memory dated today, named after its output
            // file.
            Assert.Contains(service.GetMemories(DateTime.Today, DateTime.Today), x => x.Name == "done.EN.docx");
            // The saved events are read back as LocalTransModel, so the saved form keeps each
            // event's type.
            var saved = JsonSerializer.Deserialize<LocalClientService.LocalStore>(File.ReadAllText(
                Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Client", "local.json")));
            Assert.Contains(saved.Events.OfType<LocalTransModel>(), x => x.TargetPath == "/out/done.EN.docx" && x.Status == "Successed");
        }

        [Fact]
        public void SavedLoginsListEachNameOnceAndSettingsHaveDefaults()
        {
            service.RecordLocalEvent("Login", "bob");
            // The second login by the same name adds no entry; names come back in the order they
            // were first recorded.
            service.RecordLocalEvent("Login", "bob");
            service.RecordLocalEvent("Login", "ann");

            Assert.Equal(new[] { "bob", "ann" }, service.GetLocalEvents("Login").Select(x => x.Info));
            // TranslatePath defaults to a folder ending in Translated.
            Assert.EndsWith("Translated", service.GetDicStrsTableData("TranslatePath"));
            // The lookup gets a predicate that matches only the name nobody, and the configuration
            // it returns has the ZH to EN defaults.
            var cfg = service.GetUserConfiguration((name, x) => name == "nobody");
            Assert.Equal(("ZH", "EN"), (cfg.SoureLangCode, cfg.TargetLangCode));
        }

        [Fact]
        public void MemoriesListTheChosenDatesAndNextSelectsTheNextMatch()
        {
            var day = new DateTime(2001, 3, 10);
            foreach (var (name, days) in new[] { ("alpha report", 0), ("beta", 1), ("gamma report", 2), ("older report", -5) })
            {
                // Each time is set at 15:00 on its day; older report lies five days before the
                // range chosen below.
                service.AddMemory(new MFModel { Name = name, FileNameComplete = "/m/" + name, Time = day.AddDays(days).AddHours(15) });
            }
            var vm = new MemoriesAndFilesViewModel();

            // After To and then From are set, MemoryItems holds the memories from day to day plus
            // 2 in date order, so older report is left out.
            vm.MemoryItemDateTo = day.AddDays(2);
            vm.MemoryItemDateFrom = day;
            Assert.Equal(new[] { "alpha report", "beta", "gamma report" }, vm.MemoryItems.Select(x => x.Name));

            // Find-next takes its text from the shared CacheService. Each message moves
            // SelectedItem to the next name containing the text, skipping beta, and wraps from the
            // last match back to the first.
            CacheService.Current.FindText = "report";
            MessageBase.Notify("NextFindVirtual", "");
            Assert.Equal("alpha report", vm.SelectedItem.Name);
            MessageBase.Notify("NextFindVirtual", "");
            Assert.Equal("gamma report", vm.SelectedItem.Name);
            MessageBase.Notify("NextFindVirtual", "");
            Assert.Equal("alpha report", vm.SelectedItem.Name);

            // After UnLoadedAction the message is ignored and the selection stays where it was.
            vm.UnLoadedAction();
            MessageBase.Notify("NextFindVirtual", "");
            Assert.Equal("alpha report", vm.SelectedItem.Name);
        }
    }
}
